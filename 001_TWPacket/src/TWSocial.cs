using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Friends, friend requests, recommendations, visits and invites of the signed-in account.
/// </summary>
public class TWSocial
{
}
