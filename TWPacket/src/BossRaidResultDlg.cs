using UnityEngine;

/// <summary>
/// The boss raid result: the reward of the finish answer, the last wave reached and the score, and
/// its exit button, which leaves the battle.
/// </summary>
public class BossRaidResultDlg : MonoBehaviour
{
    public static string bundlePath = "Prefabs/Battle/BossRaidResultDlg";

    public SpriteText waveText;
    public SpriteText scoreText;

    public void SetReward(JSONObject response, int lastWave, int score)
    {
        if (waveText != null)
        {
            waveText.Text = lastWave.ToString();
        }
        if (scoreText != null)
        {
            scoreText.Text = score.ToString();
        }
        transform.Find("Button_Exit").GetComponent<UIButton>().SetInputDelegate(OnExit);
        gameObject.SetActive(true);
    }

    private void OnExit(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }
        Destroy(gameObject);
        GameUI.Instance.BattleEndButton();
    }
}
