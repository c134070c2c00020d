using UnityEngine;

/// <summary>
/// 회사 홈페이지 같은 웹페이지를 이 버튼을 통해 로딩함
/// </summary>
[AddComponentMenu("EZ GUI/Controls/Weblink Button")]
public class UIBtnWWW : UIButton
{
    #region Members
    /// <summary>
    /// 로딩할 웹 사이트의 URL
    /// </summary>
    public string URL;

    #endregion

    #region Event
    /// <summary>
    /// 입력 처리
    /// </summary>
    public override void OnInput(ref POINTER_INFO ptr)
    {
        // 파괴된 상태라면 처리하지 않음
        if (deleted)
        {
            return;
        }

        // 입력처리
        base.OnInput(ref ptr);

        // 보더가 설정되지 않거나 보이지 않는것으로 판단되면 이전 방식을 따른다.
        if (!mgc || IsHidden())
        {
            // The base handler has already run, so the control state updates even here. Only the
            // URL opening is skipped.
            return;
        }

        // URL로 이동
        if (ptr.evt == whenToInvoke)
        {
            // Invoke looks up DoURL by name, so renaming that method breaks this call without a
            // compile error. The page opens after delay seconds.
            Invoke("DoURL", delay);
        }
    }

    /// <summary>
    /// 입력을 처리하면 해당 URL 오픈함
    /// </summary>
    protected void DoURL()
    {
        // 인터넷 연결이 정상적일 경우에만 실행
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            // Reachability is checked when the delayed call fires, not at click time.
            Application.OpenURL(URL);
        }
    }

    #endregion

    #region Copy

    /// <summary>
    /// 객체 복제
    /// </summary>
    public override void Copy(SpriteRoot s)
    {
        // 0xFFFF serves as the copy-everything mask for the single-argument overload.
        Copy(s, (ControlCopyFlags)0xFFFF);
    }

    /// <summary>
    /// 객체 복제
    /// </summary>
    public override void Copy(SpriteRoot s, ControlCopyFlags flags)
    {
        base.Copy(s, flags);

        // The base copy runs for any SpriteRoot. The URL is copied only from another UIBtnWWW and
        // only when the kWWW flag is set.
        if (!(s is UIBtnWWW))
        {
            return;
        }

        UIBtnWWW src = (UIBtnWWW)s;

        // URL 복사
        if ((flags & ControlCopyFlags.kWWW) == ControlCopyFlags.kWWW)
        {
            URL = src.URL;
        }
    }

    #endregion

    #region Create WWW Button

    /// <summary>
    /// WWW버튼 생성
    /// </summary>
    /// <param name="name">객체 명칭</param>
    /// <param name="pos">객체 위치</param>
    public static UIBtnWWW Create(string name, Vector3 pos)
    {
        GameObject go = new GameObject(name) { transform = { position = pos } };  // new the game object

        return (UIBtnWWW)go.AddComponent(typeof(UIBtnWWW)); // add the UIButton component
    }

    /// <summary>
    /// WWW버튼 생성
    /// </summary>
    /// <param name="name">객체 명칭</param>
    /// <param name="pos">객체 위치</param>
    /// <param name="rotation">객체 회전값</param>
    public static UIBtnWWW Create(string name, Vector3 pos, Quaternion rotation)
    {
        GameObject go =
            new GameObject(name) { transform = { position = pos, rotation = rotation } };  // 게임 오브젝트 생성

        return (UIBtnWWW)go.AddComponent(typeof(UIBtnWWW));   // 버튼 컴퍼넌트 부착
    }

    #endregion
}
