using UnityEngine;

/// <summary>
/// Start and Update are empty, and the component holds no state.
/// </summary>
public class Option_PushToggleListItem : MonoBehaviour
{
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
