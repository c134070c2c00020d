using UnityEngine;

/// <summary>
/// The anchors in a squad slot's effect object ("EF") that pooled skill effects are hung on, one
/// per BattleBundle.EF_CATEGORY (BattleBundle.PickEFFromPool). The children are named like the
/// battle's effect pools (SE_Pool/A, B, M, T, Buff).
/// </summary>
public class SlotEFTransform
{
    public Transform A_TRANS;
    public Transform B_TRANS;
    public Transform M_TRANS;
    public Transform T_TRANS;
    public Transform BUFF_TRANS;

    public SlotEFTransform(Transform ef)
    {
        A_TRANS = ef.Find("A");
        B_TRANS = ef.Find("B");
        M_TRANS = ef.Find("M");
        T_TRANS = ef.Find("T");
        BUFF_TRANS = ef.Find("Buff");
    }
}
