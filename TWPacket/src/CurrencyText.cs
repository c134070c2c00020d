/*
 * Shows an amount with an icon beside it, taken from the "Icons" child. SetCost stores the goods
 * type, currency code and character size, then calls UpdateCost to pick the visible icon and
 * UpdatePosition to lay out icon group and text from their widths. Start repeats both steps with
 * whatever was set so far. Awake must run before SetCost, since it finds the text and icon parent
 * that SetCost uses.
 */
using GarsaTo;
using UnityEngine;

public sealed partial class CurrencyText : MonoBehaviour {
	
	[SerializeField] Vector2 size = new Vector2(27, 30);
	
	TWGoodsType.Type type;
	
	SpriteText costText;
	
	string currency_code;

	Transform iconParentTrans;

	void Awake () {
		iconParentTrans = transform.Find("Icons");
		costText = transform.Find("Text").GetComponent<SpriteText>();
		// Until SetCost runs, only a child named after NONE, if any, is shown.
		type = TWGoodsType.Type.NONE;
	}

	void Start () {

		UpdateCost();
		UpdatePosition();
		
	}

	void OnDestroy () {
		costText = null;
	}

	
	public void SetCost (TWGoodsType.Type t, float cost, int s = 30, string currency = "") {
		type = t;
		currency_code = currency;
		
		costText.Text = TWGoodsTypeInstance.GetTextItemAmount(TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.NUMBER, cost, 0, 0);

		costText.SetCharacterSize(s);
		// Icon size follows the character size: s = 30 gives 27 by 30, the same as the default.
		size = new Vector2(s - (s / 10.0f), s);

		UpdateCost();
		UpdatePosition();
	}	
	
	void UpdatePosition () {

		Transform icon = iconParentTrans.Find("currency");
		// A "currency" child's text width sets the icon half width; without one, half of size.x is
		// used.
		float icon_width = icon != null ? icon.GetComponent<SpriteText>().GetWidth(icon.GetComponent<SpriteText>().Text) / 2.0f : size.x / 2.0f; // default;

		// Layout uses a third of the text width. For width 90 this is 30, and the icon group goes
		// to -(30 + 27 * 2 / 3) = -48.
		float half_width = costText.GetWidth(costText.Text) / 3;
		
		// Both branches place the icon group the same way; they differ only in whether the text
		// shifts left by that third or stays at 0.
		if (icon_width < half_width) {
			iconParentTrans.localPosition = new Vector3(-(half_width + size.x * 2.0f / 3.0f), 0, -1);
			costText.transform.localPosition = new Vector3(-half_width, 0, -1);
		}
		else {
			iconParentTrans.localPosition = new Vector3(-(half_width + size.x * 2.0f / 3.0f), 0, -1);
			costText.transform.localPosition = new Vector3(0, 0, -1);
		}
	}

	/// <summary>
	/// Shows only the icon under Icons named after the goods type. With a currency code the
	/// "currency" child shows that currency's symbol instead.
	/// </summary>
	void UpdateCost () {
		bool hasCurrency = !string.IsNullOrEmpty(currency_code);
		for (int i = 0; i < iconParentTrans.childCount; i++) {
			Transform child = iconParentTrans.GetChild(i);
			child.gameObject.SetActive(hasCurrency ? child.name == "currency" : child.name == type.ToString());
		}

		Transform icon = iconParentTrans.Find("currency");
		if (hasCurrency && icon != null) {
			icon.GetComponent<SpriteText>().Text = LanguageCode.GetCurrency(currency_code);
		}
	}
}
