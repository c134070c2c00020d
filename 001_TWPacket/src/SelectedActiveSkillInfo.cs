using System;

public class SelectedActiveSkillInfo : SelectedSkillInfo
{
}
