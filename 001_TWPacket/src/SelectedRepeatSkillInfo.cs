using System;

public class SelectedRepeatSkillInfo : SelectedSkillInfo
{
}
