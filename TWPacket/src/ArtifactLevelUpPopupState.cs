/*
 * Announces an artifact's level. gxt stores the type on the shared sub-state instance and pushes
 * it. Unless the type is 0, the setup hook writes the level as "LV." plus the number, the artifact
 * name and that level's effect text. It also activates the icon named by the numeric type and
 * plays a popup sound.
 */
using GarsaTo;
using UnityEngine;

public class ArtifactLevelUpPopupState : PopupState
{
    private Artifact.ArtifactType artifactType;

    public ArtifactLevelUpPopupState() : base()
    {
    }

    public override void __n4bf5122f344554c53bde2ebb()
    {
        isEnableMask = true;
        if (artifactType == 0)
        {
            return;
        }
        int level = Game.artifact.GetArtifact(artifactType);
        SpriteText levelText = contents.transform.Find("02Frame/01Text_ArtifactLevel").GetComponent<SpriteText>();
        levelText.Text = Util.Concat(new object[] { "LV.", level });
        SpriteText nameText = contents.transform.Find("02Frame/01Text_ArtifactName").GetComponent<SpriteText>();
        nameText.Text = Game.artifact.auz(artifactType);
        SpriteText infoText = contents.transform.Find("02Frame/Text_Info").GetComponent<SpriteText>();
        infoText.Text = Game.artifact.auz(artifactType, level);
        // As in the info popup, the icon child is named by the numeric type, so type 3 gives
        // "02Frame/Icon/3".
        GameObject icon = contents.transform.Find(Util.Concat(new object[] { "02Frame/Icon/", ((int)artifactType).ToString() })).gameObject;
        icon.SetActive(true);
        Game.twSound.SE_Play("General_PopUp_Good", false, 1f, 1f);
    }

    public override void __ndbc1b4c900ffe48d575b5da5()
    {
        Animation levelUpAnimation = contents.GetComponent<Animation>();
        // A left mouse button release closes the popup only after the "ArtifactLevelUP_ON"
        // animation has finished, so taps during it are ignored.
        if (!levelUpAnimation.IsPlaying("ArtifactLevelUP_ON"))
        {
            if (Input.GetMouseButtonUp(0))
            {
                Game.PopSubGameState(false);
            }
        }
    }

    public override void __n084fed08b978af4d7d196a74()
    {
    }

    public override void __ne52d9c508c502347344d8c07()
    {
    }

    public static void gxt(Artifact.ArtifactType a)
    {
        ArtifactLevelUpPopupState state = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_ARTIFACT_LEVELUP_POPUP) as ArtifactLevelUpPopupState;
        state.artifactType = a;
        Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_ARTIFACT_LEVELUP_POPUP);
    }
}
