/*
 * Shows a success or failure result by activating this object, hiding its child mesh renderers,
 * and playing a one-shot result clip followed by its looping clip. HidePandel stops playback and
 * deactivates the object.
 */
using UnityEngine;

public sealed class TWPowerUpResultPanel : MonoBehaviour
{
    private Animation m_animation;

    private void Start()
    {
        m_animation = GetComponent<Animation>();
    }

    public void ShowPanel(bool successOrFail)
    {
        // 애니메이션 설정
        if (m_animation == null)
        {
            m_animation = GetComponent<Animation>();
        }

        this.gameObject.SetActive(true);

        string strResultAnimName = "";
        string strResultLoopAnimName = "";
        if (successOrFail)
        {
            strResultAnimName = "03PowerUpResult_Success";
            strResultLoopAnimName = "03PowerUpResult_SuccessLoop";
        }
        else
        {
            strResultAnimName = "03PowerUpResult_Failure";
            strResultLoopAnimName = "03PowerUpResult_FailureLoop";
        }

        MeshRenderer[] meshRenders = GetComponentsInChildren<MeshRenderer>();
        foreach(MeshRenderer meshRender in meshRenders)
        {
            meshRender.enabled = false;
        }

        AnimationState animationState = null;
        // Both clips must exist on the component, because an unknown name gives a null state and
        // the wrapMode assignment throws.
        animationState = m_animation[strResultAnimName];
        animationState.wrapMode = WrapMode.Once;
        animationState = m_animation[strResultLoopAnimName];
        animationState.wrapMode = WrapMode.Loop;

        // The result clip starts at once, and CompleteOthers holds the loop clip until that clip
        // ends. The loop clip then repeats until HidePandel stops it.
        var test1 = m_animation.PlayQueued(strResultAnimName, QueueMode.PlayNow);
        var test2 = m_animation.PlayQueued(strResultLoopAnimName, QueueMode.CompleteOthers, PlayMode.StopAll);
    }

    public void HidePandel()
    {
        // Null only if neither Start nor ShowPanel has run, and then the object is left active or
        // inactive as it was.
        if (m_animation == null)
        {
            return;
        }

        m_animation.Stop();
        this.gameObject.SetActive(false);
    }
}
