/*
 * Drives two progress bars. The main bar jumps to a new value while the delay bar eases toward it
 * step by step. Both inspector references must be set, or Awake throws.
 */
using System.Collections;
using UnityEngine;

public sealed class DelayGauge : MonoBehaviour {

    public float speed;

	public GameObject uiProgressBarGauge;
	public GameObject uiProgressBarDelayGauge;

	UIProgressBar pb;
	UIProgressBar delay_pb;
	
	void Awake () {
		if (uiProgressBarGauge == null) {
			throw new System.Exception();
		}
		if (uiProgressBarDelayGauge == null) {
			throw new System.Exception();
		}

		pb = uiProgressBarGauge.GetComponent<UIProgressBar>();
		delay_pb = uiProgressBarDelayGauge.GetComponent<UIProgressBar>();

		pb.Value = 0;
		delay_pb.Value = 0;
	}

	IEnumerator UpdateRoutine () {
	
		// Each step shrinks the gap by diff * speed * avgFrameTime. A gap of 0.4 with speed 2.5
		// and frame time 0.02 leaves 0.38. Below 0.05 the delay bar snaps to the main value, which
		// ends the loop.
		while (pb.Value != delay_pb.Value) {
            float diff = (delay_pb.Value - pb.Value);
            delay_pb.Value -= diff * speed * Game.avgFrameTime;
            if (pb.Value == delay_pb.Value || Mathf.Abs(delay_pb.Value - pb.Value) < 0.05f)
            {
                delay_pb.Value = pb.Value;
            }
            yield return new WaitForSeconds(Game.avgFrameTime);
        }
	}
	
	public void SetValueWithDelay (float val) {

        speed = 2.5f;

		// The delay bar starts from the old main value (NaN becomes 0) before the main bar moves;
		// StopDelay ends every running ease.
		delay_pb.Value = pb.Value;

		if (float.IsNaN(delay_pb.Value)) delay_pb.Value = 0;
		
		pb.Value = val;
		StartCoroutine( UpdateRoutine() );

	}

	public void SetValue (float val) {
		pb.Value = val;
		delay_pb.Value = val;
	}

	public void StopDelay () {
		StopAllCoroutines();
		delay_pb.Value = pb.Value;
	}
}
