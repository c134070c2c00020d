using UnityEngine;

/// <summary>
/// The boss raid result: the reward of the finish answer, the last wave reached and the score.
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
        gameObject.SetActive(true);
    }
}
