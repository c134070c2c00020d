using System;
using System.Collections.Generic;

/// <summary>
/// One exploration and the units sent on it.
/// </summary>
public class ExploreDeck
{
}
