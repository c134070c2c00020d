using UnityEngine;

// 패키지 앰블렘 리스트에서 사용중
public class TextListItemContainer : UIListItemContainer
{
	public SpriteText txtText = null;
	
	/// <summary>
	/// txtText is resolved here, or by Init when it runs before Start.
	/// </summary>
	public override void Start()
	{
        base.Start();

		txtText = transform.Find("Text").GetComponent<SpriteText>();
		ScanChildren();
        UpdateCamera();
    }

    override public void OnDestroy ()
    {
        base.OnDestroy();
    }

    public void Init(string strText, int width, float fontSize)
    {
        if (txtText == null)
            txtText = GetTextElement("Text");
        txtText.maxWidth = width;
        // The size is set before the cut so widths are measured at the new size.
        txtText.SetCharacterSize(fontSize);
        txtText.Text = Util.WordwrapStringAll(strText, txtText.maxWidth, new Util.GetStringWidthCallback(txtText.GetWidth));
    }
}
