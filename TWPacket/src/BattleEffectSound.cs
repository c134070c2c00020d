using UnityEngine;

/// <summary>A sound a battle effect object plays when it fires (Bolt.Fire plays every one on the object).</summary>
public class BattleEffectSound : MonoBehaviour
{
    public string soundName;

    public void PlaySound()
    {
        if (!string.IsNullOrEmpty(soundName))
        {
            Game.twSound.SE_Play(soundName, false);
        }
    }
}
