/*
 * Shows one SpriteText line under a child "Mover" object, built from the public fields. Awake
 * creates the mover, then Start calls InitText to add the text under it.
 */
using UnityEngine;

public class ScrollText : MonoBehaviour
{
	/// <summary>
	/// Setting this only stores the string; the shown text changes only when InitText runs again.
	/// </summary>
	public string Text { get { return text; } set { text = value; } }
	
	public string text = "Hello Text";
    public float characterSize = 20;
    public float characterSpacing = 1;
    public float lineSpacing = 1;
    public float fclipwidth;
	
	GameObject moverObj;
	void Awake()
	{
		moverObj = new GameObject("Mover");
		moverObj.transform.parent = transform;
		moverObj.transform.localPosition = Vector3.zero;
		moverObj.transform.localScale = Vector3.one;
		// Mover and text copy this object's layer, so cameras that cull by layer treat them alike.
		moverObj.layer = gameObject.layer;
	}
	// Use this for initialization
	void Start ()
	{
		InitText();
	}
	void InitText()
	{
		// Removes SpriteText components already under the mover before a new one is added.
		object[] objs = moverObj.GetComponentsInChildren<SpriteText>();
		for(int i = 0; i < objs.Length; i++)
			GameObject.DestroyImmediate((Object)objs[i]);
		GameObject objText = new GameObject("1");
		SpriteText cText = objText.AddComponent<SpriteText>();
		cText.SetCharacterSize(characterSize);
		cText.SetLineSpacing(lineSpacing);
		cText.Text = text;
		cText.CharacterSpacing = characterSpacing;
		cText.multiline = false;
        cText.apend3spot = false;
		
        objText.transform.parent = moverObj.transform;
		objText.transform.localPosition = Vector3.zero;
		objText.transform.localScale = Vector3.one;
		objText.layer = moverObj.layer;
		
        MeshRenderer meshRenderer = objText.GetComponent<MeshRenderer>();
        MeshFilter meshFilter = objText.GetComponent<MeshFilter>();
        Mesh mesh = meshFilter.mesh;
	}
}
