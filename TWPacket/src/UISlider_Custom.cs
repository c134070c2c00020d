/*
 * Drives a knob sprite along a background sprite to mirror a UIScrollList's scroll position. Init
 * or ForcedInit must run first. Both register ScrollValueChange as the list's drag callback and
 * compute the knob's travel range. Init also sizes and places the background from the list's
 * settings, while ForcedInit keeps the current sprite sizes. Each later scroll change clamps the
 * position to 0..1 and maps it linearly onto the knob's local x or y, depending on the stored
 * orientation.
 */
using UnityEngine;

public sealed class UISlider_Custom : MonoBehaviour
{
	private PackedSprite _background;

	private PackedSprite _knob;

	private UIScrollList _scroll;

	/// <summary>
	/// Gap kept between each end of the background and the knob.
	/// </summary>
	private float _margin = 8f;

	/// <summary>
	/// Knob coordinate at scroll position 0.
	/// </summary>
	private float _min;

	/// <summary>
	/// Signed travel added at scroll position 1; negative when the knob moves from the positive
	/// end.
	/// </summary>
	private float _max;

	private UIScrollList.ORIENTATION _orientation;

	public UISlider_Custom()
	{
	}

	/// <summary>
	/// Expects a child named "knob" with a PackedSprite. Both sprites take the list's layer so they
	/// render and receive input alongside it.
	/// </summary>
	private void CommonInit(UIScrollList scroll)
	{
		scroll.SetInputDragSliderDrag(new EZValueChangedDelegate(this.ScrollValueChange));
		this._background = base.gameObject.GetComponent<PackedSprite>();
		this._knob = base.transform.Find("knob").GetComponent<PackedSprite>();
		this._knob.gameObject.layer = scroll.gameObject.layer;
		this._background.gameObject.layer = scroll.gameObject.layer;
	}

	/// <summary>
	/// Start is the background edge inset by half the knob plus the margin, and the span is the
	/// background length minus the knob and two margins. For example, a horizontal TtoB_LtoR list
	/// with background 200, knob 20 and margin 8 gives _min = 100 − 18 = 82 and _max = −200 + 36 =
	/// −164, so the knob runs from 82 to −82.
	/// </summary>
	private void CalcSlider(UIScrollList scroll)
	{
		this._orientation = scroll.orientation;
		if (scroll.orientation == UIScrollList.ORIENTATION.HORIZONTAL)
		{
			if (scroll.direction == UIScrollList.DIRECTION.TtoB_LtoR)
			{
				this._min = this._background.width * 0.5f - (this._knob.width * 0.5f + this._margin);
				this._max = -this._background.width + (this._knob.width + this._margin * 2f);
			}
			else
			{
				this._min = -this._background.width * 0.5f + (this._knob.width * 0.5f + this._margin);
				this._max = this._background.width - (this._knob.width + this._margin * 2f);
			}
		}
		else if (scroll.direction == UIScrollList.DIRECTION.TtoB_LtoR)
		{
			this._min = this._background.height * 0.5f - (this._knob.height * 0.5f + this._margin);
			this._max = -this._background.height + (this._knob.height + this._margin * 2f);
		}
		else
		{
			this._min = -this._background.height * 0.5f + (this._knob.height * 0.5f + this._margin);
			this._max = this._background.height - (this._knob.height + this._margin * 2f);
		}
		this._knob.Final();
		this._background.Final();
		// Starts the knob at scroll position 0.
		this.SetPosition(0f);
	}

	public void ForcedInit(UIScrollList scroll)
	{
		this.CommonInit(scroll);
		this.CalcSlider(scroll);
	}

	public void Init(UIScrollList scroll)
	{
		this.CommonInit(scroll);
		this._knob.width = scroll.knobSize.x;
		this._knob.height = scroll.knobSize.y;
		this._orientation = scroll.orientation;
		if (scroll.orientation == UIScrollList.ORIENTATION.HORIZONTAL)
		{
			this._background.width = scroll.viewableArea.x;
			this._background.height = scroll.CustomSliderSize;
			// Horizontal slider spans the viewable width and sits on the positive-y edge, shifted
			// by the list's offset. Its z of −1 puts it in front of the list.
			base.transform.localPosition = new Vector3(0f + scroll.sliderOffeset.x, scroll.viewableArea.y * 0.5f - scroll.CustomSliderSize * 0.5f + scroll.sliderOffeset.y, -1f);
		}
		else
		{
			this._background.width = scroll.CustomSliderSize;
			this._background.height = scroll.viewableArea.y;
			// Vertical slider spans the viewable height and sits on the positive-x edge.
			base.transform.localPosition = new Vector3(scroll.viewableArea.x * 0.5f - scroll.CustomSliderSize * 0.5f + scroll.sliderOffeset.x, 0f + scroll.sliderOffeset.y, -1f);
		}
		this.CalcSlider(scroll);
	}

	private void SetPosition(float value)
	{
		// Out-of-range positions are clamped, so overscrolling pins the knob at an end.
		if (value >= 1f)
		{
			value = 1f;
		}
		else if (value <= 0f)
		{
			value = 0f;
		}
		if (this._orientation == UIScrollList.ORIENTATION.HORIZONTAL)
		{
			this._knob.transform.localPosition = new Vector3(this._min + this._max * value, this._knob.transform.localPosition.y, this._knob.transform.localPosition.z);
		}
		else
		{
			this._knob.transform.localPosition = new Vector3(this._knob.transform.localPosition.x, this._min + this._max * value, this._knob.transform.localPosition.z);
		}
	}

	private void ScrollValueChange(IUIObject obj)
	{
		UIScrollList uIScrollList = obj as UIScrollList;
		// Callbacks from senders that are not scroll lists are ignored.
		if (uIScrollList == null)
		{
			return;
		}
		this.SetPosition(uIScrollList.ScrollPosition);
	}
}
