/// <summary>
/// The stage being fought, as the tutorial steps read it: its bonus monsters and its current wave.
/// </summary>
public class BattleStageInfo
{
    /// <summary>How many bonus monsters the stage's enemies hold.</summary>
    public int wStage
    {
        get { return Battle.Instance.m_NumBonusMob; }
    }

    public BattleWaveInfo currentWave = new BattleWaveInfo();
}
