using UnityEngine;

// Stand-in for EZ GUI's IUIObject: what every control offers the client (and what input events name).
public interface IUIObject
{
	bool controlIsEnabled { get; set; }

	object Data { get; set; }

	GameObject gameObject { get; }

	Transform transform { get; }

	void SetInputDelegate(EZInputDelegate del);

	void RemoveInputDelegate(EZInputDelegate del);

	void OnInput(ref POINTER_INFO ptr);
}
