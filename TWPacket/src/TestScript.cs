using UnityEngine;

public class TestScript : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	}

	// Update is called once per frame
	void Update () 
	{
		// Builds the slash-separated path from the root down to this object, rebuilt every frame.
		string hierarchy = string.Empty;
		hierarchy = name;
		Transform p = transform;
		while(true)
		{
			p = p.parent;
			if(p == null) break;
			hierarchy = p.name + "/" + hierarchy;
		}
	}
}
