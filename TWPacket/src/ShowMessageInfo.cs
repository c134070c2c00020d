/// <summary>A message a slot shows over its unit in turn (squad.showMessageQue), raised by a skill.</summary>
public class ShowMessageInfo
{
    public GarsaTo.ActiveSkill skillInfo;
}
