using UnityEngine;

// Stand-in for EZ GUI's UITextField: a field the user types into. It keeps its content. A tap (Tap())
// gives it focus and calls the focus delegate; Commit() ends the input as the keyboard's return key
// does: the validation delegate may change the text, the commit delegate is called, then the field
// loses focus.
public class UITextField : UIControlBase, IKeyFocusable
{
	public delegate void FocusDelegate(UITextField field);

	public delegate void CommitDelegate(IKeyFocusable control);

	public delegate string ValidationDelegate(UITextField field, string text, ref int insertionPoint);

	// The keyboard shown for this field.
	public TouchScreenKeyboardType type = TouchScreenKeyboardType.Default;

	public Vector2 caretSize;

	// The text object that shows the content.
	public SpriteText textMesh;

	protected bool m_hasFocus;

	protected FocusDelegate focusDelegate;

	protected CommitDelegate commitDelegate;

	protected ValidationDelegate validationDelegate;

	string IKeyFocusable.Content
	{
		get { return Text; }
	}

	public bool GotFocus()
	{
		return m_hasFocus;
	}

	// Takes the focus away; the focus delegate hears of it.
	public void LostFocus()
	{
		if (!m_hasFocus)
		{
			return;
		}
		m_hasFocus = false;
		if (focusDelegate != null)
		{
			focusDelegate(this);
		}
	}

	// Replaces the content, passing it through the validation delegate; insertion is the caret
	// position, kept within the new text. Returns the content.
	public string SetInputText(string inputText, ref int insertion)
	{
		string text = inputText ?? string.Empty;
		if (validationDelegate != null)
		{
			text = validationDelegate(this, text, ref insertion) ?? string.Empty;
		}
		Text = text;
		insertion = Mathf.Clamp(insertion, 0, text.Length);
		return Text;
	}

	public void Commit()
	{
		int insertion = Text.Length;
		SetInputText(Text, ref insertion);
		if (commitDelegate != null)
		{
			commitDelegate(this);
		}
		LostFocus();
	}

	protected override void OnInputEvent(POINTER_INFO.INPUT_EVENT evt)
	{
		if (evt == POINTER_INFO.INPUT_EVENT.TAP && !m_hasFocus)
		{
			m_hasFocus = true;
			if (focusDelegate != null)
			{
				focusDelegate(this);
			}
		}
	}

	public void SetFocusDelegate(FocusDelegate del)
	{
		focusDelegate = del;
	}

	public void RemoveFocusDelegate(FocusDelegate del)
	{
		focusDelegate -= del;
	}

	public void SetCommitDelegate(CommitDelegate del)
	{
		commitDelegate = del;
	}

	public void RemoveCommitDelegate(CommitDelegate del)
	{
		commitDelegate -= del;
	}

	public void SetValidationDelegate(ValidationDelegate del)
	{
		validationDelegate = del;
	}

	public override string Text
	{
		get { return base.Text; }
		set
		{
			base.Text = value;
			if (textMesh != null)
			{
				textMesh.Text = base.Text;
			}
		}
	}
}
