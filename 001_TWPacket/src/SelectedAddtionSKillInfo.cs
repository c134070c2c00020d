using System;

public class SelectedAddtionSKillInfo : SelectedSkillInfo
{
}
