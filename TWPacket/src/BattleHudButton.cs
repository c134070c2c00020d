using UnityEngine;

/// <summary>
/// A button of the battle HUD's configure group (Battle/BattleHUD/Common/ConfigureButtons): the
/// back button and the auto button, whose "OFF" and "ON" children show the auto setting.
/// </summary>
public class BattleHudButton
{
    GameObject button;

    public BattleHudButton(GameObject buttonObject)
    {
        button = buttonObject;
    }

    public void Show(bool show)
    {
        if (button != null)
        {
            button.SetActive(show);
        }
    }

    /// <summary>Shows "OFF" while Battle.autoStartState is AUTO_OFF and "ON" otherwise.</summary>
    public void SetAutoButtonState()
    {
        if (button == null)
        {
            return;
        }
        bool auto = Battle.Instance.autoStartState != Battle.AutoStartState.AUTO_OFF;
        Transform off = button.transform.Find("OFF");
        Transform on = button.transform.Find("ON");
        if (off != null)
        {
            off.gameObject.SetActive(!auto);
        }
        if (on != null)
        {
            on.gameObject.SetActive(auto);
        }
    }
}
