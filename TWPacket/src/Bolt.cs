/*
 * Flies this object from where it sits to a point above a destination object, then hides it and
 * puts it back. Leave works out the start delay, a minimum travel time and the speed, then
 * detaches and aims the object before starting DelayProc. That coroutine waits, calls Fire to
 * reveal the image and play each BattleEffectSound on the object, and steps toward the target
 * until it is within 10 units. At the end it restores the start position and either reattaches to
 * the given origin object or destroys this component. IsFired and IsArrived report the progress.
 */
using UnityEngine;
using System.Collections;

public sealed class Bolt : MonoBehaviour {
    const float duration_default = 0.33333f; 

    bool bMultiple = true;
    float multipleDelay = 0.1f;
    Vector3 positonVector = new Vector3(0f, 40f, 0f);

    float delayBeforePlaying = 0f;
    float movePerSec = 0f;
    GameObject destinationObject;
    Vector3 destinationPosition;

    bool isDestination = false;

    bool bFired = false;
    Vector3 originPosition;
    float duration;
    int animElement;
    GameObject startObject;

    /// <summary>
    /// The component stays disabled; the movement runs in the coroutine that Leave starts.
    /// </summary>
    void Awake() {
        this.enabled = false;
    }

    public void Leave(GameObject go, float duration, float delay, float multipleDelay, bool bMultiple, int animElement, GameObject oriObject) {
        this.duration = duration;
        this.multipleDelay = multipleDelay;
        // Each element waits one more multipleDelay: delay 0.2, multipleDelay 0.1 and animElement
        // 2 give 0.2 + 0.1 * 3 = 0.5 s.
        this.delayBeforePlaying = delay + this.multipleDelay * (animElement + 1);

        if (this.delayBeforePlaying < 0f) {
            this.delayBeforePlaying = 0f;
        }

        // Raising short travel times to 0.33333 s also keeps the speed division below from using
        // zero or a negative.
        if (this.duration < duration_default) {
            this.duration = duration_default;
        }

        destinationObject = go;
        this.bMultiple = bMultiple;
        this.animElement = animElement;

        originPosition = new Vector3(transform.position.x, transform.position.y, transform.position.z);

        // Shifts the destination up 40 local units only long enough to read its world position,
        // then shifts it back, so the bolt aims above the object without moving it.
        destinationObject.transform.localPosition += positonVector;

        destinationPosition = new Vector3(destinationObject.transform.position.x, destinationObject.transform.position.y, destinationObject.transform.position.z);

        destinationObject.transform.localPosition -= positonVector;

        float distance = Vector3.Distance(destinationPosition, transform.position);

        // Example: 200 units over 0.5 s gives 400 units per second.
        movePerSec = distance / this.duration;

        transform.parent = null;
        transform.rotation = Quaternion.identity;
        transform.localScale = Vector3.one;
        transform.rotation = Quaternion.LookRotation(destinationPosition - transform.position);

        startObject = oriObject;

        bFired = false;
        isDestination = false;

        // start
        StartCoroutine(DelayProc());
    }

    IEnumerator DelayProc() {
        // 딜레이 처리
        yield return new WaitForSeconds(delayBeforePlaying);

        Fire();

        while (true) {
            // Each step advances by Game.avgFrameTime worth of travel rather than by the time
            // actually waited.
            float delta = Game.avgFrameTime;
            transform.position = Vector3.MoveTowards(transform.position, destinationPosition, movePerSec * delta);

            // Arrival means within 10 units, not an exact hit.
            if (Vector3.Distance(transform.position, destinationPosition) <= 10f) {
                break;
            } 

            yield return new WaitForSeconds(0.01f);
        }

        Util.SafeDeactivate(this.gameObject);

        // The saved world position is restored before reparenting, and the parent assignment keeps
        // that world position.
        transform.position = originPosition;
        bFired = false;
        isDestination = true;

        if(startObject == null) {
            // Destroy(this) removes only this component; the deactivated GameObject remains.
            Destroy(this);
        }
        else {
            transform.parent = startObject.transform;
        }
    }

    void Fire() {
        bFired = true;

        Util.SafeActivateImageRevealing(this.gameObject, bMultiple, animElement);

        //SFX
        global::BattleEffectSound[] sounds = GetComponents<global::BattleEffectSound>();

        foreach(var p in sounds) {
            p.PlaySound();
        }
    }

    public void ReturnOrigin() {
        Util.SafeDeactivate(this.gameObject);
        // Places the bolt 40 units up in its current parent's local space.
        transform.localPosition = positonVector;
        bFired = false;
        isDestination = false;
    }

    public bool IsFired {
        get { return bFired; }
    }

    public bool IsArrived {
        get { return isDestination; }
    }
}
