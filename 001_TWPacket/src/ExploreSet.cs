using System;
using System.Collections.Generic;

/// <summary>
/// The account's exploration decks, keyed by exploration rsc id.
/// </summary>
public class ExploreSet
{
}
