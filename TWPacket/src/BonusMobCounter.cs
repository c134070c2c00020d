/*
 * Shows the count of remaining bonus mobs in the SpriteText at BonusMobUI/Counter and plays legacy
 * Animation clips as the count changes. InitCounter sets and shows the count. ReduceCounter lowers
 * it by one, and at zero it plays Counter_Off, whose end event calls SetInvisible.
 */
using UnityEngine;

public sealed class BonusMobCounter:MonoBehaviour
{
	/// <summary>
	/// Static, so the end event is added to the Counter_Off clip once for all instances in the
	/// process.
	/// </summary>
	private static bool evtAdded = false;
	
    private int bm_counter;

    public void SetVisible(bool visible) {
		if(visible == true) {
			this.transform.localPosition = Vector3.zero;
		} else {
			// Hiding moves the object far to the side instead of deactivating it.
			this.transform.localPosition = new Vector3(-10000f,0f,0f);
		}
    }

    public void SetInvisible() {
        SetVisible(false);
    }

    public int GetRemainCount() {
        return bm_counter;
    }

    public void InitCounter(int count) {
        bm_counter = count;
        int post_count = ApplyCounter();

        SetVisible(true);

        BM_Animation.Play("Counter_On");
        BM_Animation.PlayQueued("Counter_Loop", QueueMode.CompleteOthers);
    }

    public int ReduceCounter() {
        bm_counter--;

        if(bm_counter <= 0) {
            bm_counter = 0;

            AnimationState __ani_state = BM_Animation["Counter_Off"];
            __ani_state.clip.wrapMode = WrapMode.Once;
			
            if(evtAdded == false)
            {
				AnimationEvent endEvent = new AnimationEvent();
				endEvent.functionName = "SetInvisible";
				// The event fires at the clip's end and calls SetInvisible.
				endEvent.time = __ani_state.clip.length;
				__ani_state.clip.AddEvent(endEvent);
				evtAdded = true;
			}
			
            BM_Animation.Play("Counter_Off");

        } else {
            // GetCounter reads the label before ApplyCounter writes the new value, so
            // Counter_Minus plays only when the shown number changes. Example: the label shows 3
            // and the count is now 2, so 3 != 2 and the clip plays.
            if(GetCounter() != ApplyCounter()) {
                BM_Animation.Play("Counter_Minus");
                BM_Animation.PlayQueued("Counter_Loop", QueueMode.CompleteOthers);
            }
        }

        return bm_counter;
    }

    private int ApplyCounter() {
        int refreshed_counter = bm_counter;
       
        var main_object = this.transform.Find("BonusMobUI/Counter").gameObject;
        SpriteText spriteText = main_object.GetComponent<SpriteText>();
        spriteText.Text = refreshed_counter.ToString();
		
        return refreshed_counter;
    }

    private int GetCounter() {
		var main_object = this.transform.Find("BonusMobUI/Counter").gameObject;
		SpriteText spriteText = main_object.GetComponent<SpriteText>();
		return System.Convert.ToInt32(spriteText.Text);
	}

    /// <summary>
    /// Looked up by path on each access.
    /// </summary>
    private Animation BM_Animation { get { return this.transform.Find("BonusMobUI").gameObject.animation; } }
}
