/*
 * Plays the transcend success result. ShowPanel activates this object, hides its child mesh
 * renderers, and plays a fixed one-shot text clip followed by its looping clip. HidePandel stops
 * playback and deactivates the object.
 */
using UnityEngine;

public sealed class TWTranscendResultPanel : MonoBehaviour
{
    private Animation m_animation;

    private void Start()
    {
        m_animation = GetComponent<Animation>();
    }

    public void ShowPanel()
    {
        // 애니메이션 설정
        if (m_animation == null)
        {
            m_animation = GetComponent<Animation>();
        }

        this.gameObject.SetActive(true);

        string strResultAnimName = "Transcend_Succes_Text";
        string strResultLoopAnimName = "Transcend_Succes_Text_Loop";

        MeshRenderer[] meshRenders = GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer meshRender in meshRenders)
        {
            meshRender.enabled = false;
        }

        AnimationState animationState = null;
        animationState = m_animation[strResultAnimName];
        animationState.wrapMode = WrapMode.Once;
        animationState = m_animation[strResultLoopAnimName];
        animationState.wrapMode = WrapMode.Loop;

        // CompleteOthers keeps the loop clip from starting until the one-shot clip has finished.
        var test1 = m_animation.PlayQueued(strResultAnimName, QueueMode.PlayNow);
        var test2 = m_animation.PlayQueued(strResultLoopAnimName, QueueMode.CompleteOthers, PlayMode.StopAll);
    }

    public void HidePandel()
    {
        if (m_animation == null)
        {
            return;
        }

        m_animation.Stop();
        this.gameObject.SetActive(false);
    }
}
