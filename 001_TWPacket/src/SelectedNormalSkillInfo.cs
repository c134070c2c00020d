using System;

public class SelectedNormalSkillInfo : SelectedSkillInfo
{
}
