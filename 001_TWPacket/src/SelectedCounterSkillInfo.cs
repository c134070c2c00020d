using System;

public class SelectedCounterSkillInfo : SelectedSkillInfo
{
}
