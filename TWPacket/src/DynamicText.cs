/*
 * Sets up a TextMesh with the UI manager's dynamic font, that font's material and size 40, then
 * lets callers change its anchor, alignment, character size and text.
 */
using UnityEngine;
using NordaZa;

public sealed class DynamicText : MonoBehaviour
{
	private const int fontSize = 40;
	public TextMesh tm;
	private bool isInit;
	
	void Awake()
	{
		Init();
	}

	void Init()
	{
		// Every public method calls Init, so the setup runs once, whichever call comes first, even
		// when a setter runs before Awake; an assigned tm is reused and otherwise one is added.
		if( false == isInit )
		{
			isInit = true;
			
			if( null == this.tm ) 
			{
				tm = gameObject.AddComponent<TextMesh>();
			}

            MeshRenderer mshRender = tm.gameObject.GetComponent<MeshRenderer>();
			if( null == mshRender )
			{
                mshRender = tm.gameObject.AddComponent<MeshRenderer>();
			}

			tm.font = UIManager.instance.dynamicFontAsset;
            mshRender.material = tm.font.material;
            tm.fontSize = fontSize;
		}
	}

	public void SetAnchor( TextAnchor anchor, TextAlignment align )
	{
		Init();

		this.tm.anchor = anchor;
		this.tm.alignment = align;
	}

	public void SetDynamicText( string str, int characterSize )
	{
		Init();

		tm.characterSize = characterSize;

		SetDynamicText( str );
	}

	public void SetDynamicText(string str)
	{
		Init();

		tm.text = str;
	}
}
