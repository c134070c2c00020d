/// <summary>
/// Holds a tutorial's type and level as plain fields, with no logic.
/// </summary>
public class TutorialInstance : TWElementSO
{
    public int tutorial_type;
    public long tutorial_level;
    /// <summary>Steps the player has done on this tutorial; the server counts one when it is cleared.</summary>
    public int action_count;
    /// <summary>Id of the unit, equipment or jewel instance the tutorial acts on (its reward or the player's own item).</summary>
    public long ItemID;
    public TutorialInstance()
    {
    }

    /// <summary>1 once the tutorial has been acted on, else 0.</summary>
    public int isClear
    {
        get { return action_count > 0 ? 1 : 0; }
    }

    /// <summary>
    /// The tutorial's row in the game data (Game.wtRSC), found by rsc_id; null before the data is
    /// loaded or when no row has this id.
    /// </summary>
    public GarsaTo.Tutorial Info
    {
        get
        {
            GarsaTo.TutorialProtocol table = ActiveSkillSys.GetProtocol<GarsaTo.TutorialProtocol>();
            GarsaTo.Tutorial row = null;
            if (table != null && table.__n4bf5122f344554c53bde2ebb != null)
            {
                table.__n4bf5122f344554c53bde2ebb.TryGetValue(rsc_id, out row);
            }
            return row;
        }
    }
}
