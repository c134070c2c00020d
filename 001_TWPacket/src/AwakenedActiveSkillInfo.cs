using System;

public class AwakenedActiveSkillInfo : SelectedSkillInfo
{
}
