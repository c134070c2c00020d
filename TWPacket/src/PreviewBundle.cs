using UnityEngine;

/// <summary>
/// The battle bundle of the skill preview popup: its battle objects live under the popup
/// ("Popup/Battle") instead of the battle scene.
/// </summary>
public class PreviewBundle : BattleBundle
{
    private GameObject m_previewBattle;
    private GameObject m_cutIn;

    public override GameObject BattleObject
    {
        get
        {
            if (m_previewBattle == null)
            {
                SkillPreviewPopupState popupState = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_SKILL_PREVIEW_UI) as SkillPreviewPopupState;
                m_previewBattle = popupState.UiPopup.transform.Find("Popup/Battle").gameObject;
            }
            return m_previewBattle;
        }
    }

    /// <summary>The cut-in a combination attack shows, kept hidden until the skill plays.</summary>
    public void LoadCutInResource()
    {
        if (m_cutIn == null)
        {
            Transform cutIn = BattleObject.transform.Find("CutIn");
            m_cutIn = (cutIn != null) ? cutIn.gameObject : null;
        }
        if (m_cutIn != null)
        {
            m_cutIn.SetActive(false);
        }
    }
}
