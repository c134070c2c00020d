using System;
using System.Collections.Generic;

/// <summary>
/// A skill chosen for a slot in the battle turn: the slot that uses it, which skill and its target.
/// The Selected*SkillInfo kinds are the queues BattleATB works through.
/// </summary>
public class SelectedSkillInfo
{
}
