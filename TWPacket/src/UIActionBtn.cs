using UnityEngine;

/// <summary>
/// 버튼 클릭시 델리게이트 함수가 실행됨
/// </summary>
[AddComponentMenu("EZ GUI/Controls/Action Button")]
public class UIActionBtn : UIButton
{
    /// <summary>
    /// 입력 콜백
    /// </summary>
    public override void OnInput(ref POINTER_INFO ptr)
    {
        // 파괴된 상태라면 처리하지 않음
        if (deleted)
        {
            // A deleted control ignores input entirely, including the base handling.
            return;
        }

        // 보더가 설정되지 않거나 보이지 않는것으로 판단되면 이전 방식을 따른다.
        if (!mgc || IsHidden())
        {
            // Without mgc, or while hidden, input goes straight to the base handler and no ray
            // priority is claimed.
            base.OnInput(ref ptr);
            return;
        }

        // UIBtnBase클래스에서 설명했듯이 이벤트를 처리하기 위해 실행전에 미리 우선권을 주기
        // 이유는 실행 함수가 다른 UIButtonBase객체에 접근하여 해당 객체가 해당 프레임에서 입력을 
        // 발생시킨 경우 RayActive가 None로 변경되어 입력 처리가 되지 않기 때문.
        if (repeat)
        {
            // 반복 클릭 상태이고 현재 입력 대상이 실제 클릭 상태가 Active 상태이면
            UIManager.instance.RayActive =
                (controlState == UIButton.CONTROL_STATE.ACTIVE) ? UIManager.RAY_ACTIVE_STATE.Active
                    : UIManager.RAY_ACTIVE_STATE.PassAble;
        }
        else if (ptr.evt == whenToInvoke)
        {
            // 반복 클릭이 아니라면
            UIManager.instance.RayActive = UIManager.RAY_ACTIVE_STATE.Momentary;
        }

        // 입력 처리
        base.OnInput(ref ptr);
    }

    #region Create Action Button

    /// <summary>
    /// 액션버튼 생성
    /// </summary>
    /// <param name="name">객체 명칭</param>
    /// <param name="pos">객체 위치</param>
    public static UIActionBtn Create(string name, Vector3 pos)
    {
        GameObject go = new GameObject(name) { transform = { position = pos } };  // new the game object

        // AddComponent with a Type returns Component, so the cast is needed. Position and rotation
        // are set on the new object before the component is attached.
        return (UIActionBtn)go.AddComponent(typeof(UIActionBtn)); // add the UIButton component
    }

    /// <summary>
    /// 액션버튼 생성
    /// </summary>
    /// <param name="name">객체 명칭</param>
    /// <param name="pos">객체 위치</param>
    /// <param name="rotation">객체 회전값</param>
    public static UIActionBtn Create(string name, Vector3 pos, Quaternion rotation)
    {
        GameObject go =
            new GameObject(name) { transform = { position = pos, rotation = rotation } };  // 게임 오브젝트 생성

        return (UIActionBtn)go.AddComponent(typeof(UIActionBtn));   // 버튼 컴퍼넌트 부착
    }

    #endregion
}
