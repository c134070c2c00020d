/*
 * Makes an idle character wander and play random idle actions on its own while the game is in
 * play. Two Invoke timers drive it: one tries a random walk every 5 to 10 seconds, the other
 * starts an idle action every 20 to 30 seconds. A walk picks its destination from ground and actor
 * raycasts and from how crowded each direction is. The UpdateCharacterAction coroutine then steps
 * the character toward it every 0.02 seconds and re-arms the walk timer on arrival. The static
 * walkingCharCnt, shared by every instance, caps how many random walks run at once; forced and
 * walk-aside moves take no slot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public sealed class CharTransition : MonoBehaviour
{
    /// <summary>
    /// 랜덤으로 뽑아줄 애니메이션 리스트
    /// </summary>
    enum RANDOM_CHARACTER_ANI
    {
        CHAR_ANI_IDLE_ACTION1,
        CHAR_ANI_IDLE_ACTION2,
        CHAR_ANI_IDLE_ACTION3
    }

    //==================================================================
    //private variable
    //==================================================================
    //설정상수
    float _walkAniRanMinTime = 5f;
    /// <summary>
    /// Each walk delay is drawn as a float from 5 to 10 seconds in InitSetCharacterActionWalk.
    /// </summary>
    float _walkAniRanMaxTime = 10f;
    /// <summary>
    /// Units per second; Translate moves _speed * _actionUpdateTime per step, so a unit direction
    /// covers 20 * 0.02 = 0.4 units each step.
    /// </summary>
    float _speed = 20f;
    /// <summary>
    /// Offset sizes for a random walk; the integer Random.Range excludes the maximum, so x is
    /// 60..299 and y is 50..199 before GetDirectionCheck signs or zeroes each axis.
    /// </summary>
    int _walkRandomXMin = 60;
    int _walkRandomXMax = 300;
    int _walkRandomYMin = 50;
    int _walkRandomYMax = 200;
    /// <summary>
    /// Shorter offsets for SetCharWalkAsideAction: x is 70..139 and y is 50..99 before signing.
    /// </summary>
    int _walkAsideRandomXMin = 70;
    int _walkAsideRandomXMax = 140;
    int _walkAsideRandomYMin = 50;
    int _walkAsideRandomYMax = 100;
    /// <summary>
    /// Upper bound on the spots tried per pick in RandomWalkLocalPos, with or without a free direction.
    /// </summary>
    readonly int _maxWalkRandomCnt = 5;
    /// <summary>
    /// Each idle-action delay is drawn as a float from 20 to 30 seconds in
    /// InitSetCharacterOtherAction.
    /// </summary>
    float _actionRanMinTime = 20f;
    float _actionRanMaxTime = 30f;

    //내부 변수
    UnitActor _ua;
    UnitEffect _ue;
    TPOCharAnimation _charAni;
    Transform _charTrans;
    float _walkTime = 0f;
    /// <summary>
    /// True from the start of a walk until arrival or a blocked step; other instances read it
    /// directly in GetDirectionCheck to count this character's destination.
    /// </summary>
    bool _existDestination = false;
    /// <summary>
    /// Marks walks from SetCharWalkAsideAction and SetForcedCharWalkAction, which hold no
    /// walkingCharCnt slot, so arrival must not release one.
    /// </summary>
    bool _isForcedWalk = false;
    /// <summary>
    /// Set only by SetForcedCharWalkAction; on a clear arrival it makes the character play
    /// CHAR_ANI_IDLE_ACTION2 for one second.
    /// </summary>
    bool _isLastAttackAction = false;
    Vector2 _purposePosition = Vector2.zero;
    Vector2 _direction = Vector2.zero;
    float _actionTime = 0f;
    /// <summary>
    /// The idle action being played; IDLE_ORIGIN means none, which Resume relies on to tell
    /// walking, acting and idling apart.
    /// </summary>
    TPOCharAnimation.CHAR_ANI_STATE _currentOtherAction = TPOCharAnimation.CHAR_ANI_STATE.IDLE_ORIGIN;
    /// <summary>
    /// Both the coroutine's wait between steps and the time delta Translate multiplies by, so the
    /// speed stays in units per second.
    /// </summary>
    float _actionUpdateTime = 0.02f;
    /// <summary>
    /// SetCharWalkAction starts a walk while this is at most maxWalkingCharCnt; with the &lt;=
    /// test, counts 0, 1 and 2 each allow a start, so three random walks can run at once.
    /// </summary>
    public static int walkingCharCnt = 0;
    int maxWalkingCharCnt = 2;
    
    UnitActor unitActor
    {
        get
        {
            if (_ua == null)
            {
                // Requires this object to sit under a parent carrying UnitActor; the result is
                // cached after the first lookup.
                _ua = this.transform.parent.gameObject.GetComponent<UnitActor>();
            }
            return _ua;
        }
    }

    UnitEffect unitEffect
    {
        get
        {
            if (_ue == null)
            {
                _ue = transform.GetComponent<UnitEffect>();
            }
            return _ue;
        }
    }
    
    TPOCharAnimation charAni
    {
        get
        {
            if (_charAni == null)
            {
                _charAni = gameObject.GetComponent<TPOCharAnimation>();
            }
            return _charAni;
        }
    }

    Transform charTrans
    {
        get
        {
            if (_charTrans == null)
            {
                // Movement is applied to the UnitActor's transform, while TurnLeft and TurnRight
                // rotate this object's own transform.
                _charTrans = unitActor.transform;
            }
            return _charTrans;
        }
    }

    public bool IsExistDestination
    {
        get
        {
            return _existDestination;
        }
    }

	/// <summary>
	/// Read by other instances in GetDirectionCheck together with IsExistDestination's backing
	/// field.
	/// </summary>
	public Vector2 purposePosition
	{
		get
		{
			return _purposePosition;
}
	}
	//==================================================================
	//Msg Method
	//==================================================================
	void Start()
    {
        Init();
    }

	//==================================================================
	//public method
	//==================================================================
	void Disable()
	{
		AllClearAction();
	}

	void Init()
	{
		// Flags are cleared before the state check, so a character started outside play keeps no
		// walk state and gets no timers.
		_existDestination = false;
        _isForcedWalk = false;
        
        if (Game.GameState != Game.GAME_STATE.GAMESTATE_PLAY)        // 메인이랑 전투 피격에 걸리도록
        {
            return;
        }

        InitDirection();
        InitSetCharacterActionWalk();
		InitSetCharacterOtherAction();
	}

	void InitDirection()
    {
        // Random.Range(-1f, 1f) floors to -1 for any negative draw and to 0 otherwise; for example
        // -0.3 gives -1 and turns right, 0.7 gives 0 and turns left.
        int dir = Mathf.FloorToInt(Random.Range(-1.0f, 1.0f));
        if (dir < 0)
        {
            TurnRight();
        }
        else
        {
            TurnLeft();
        }
    }

	public void TurnLeft()
	{
		// A 180 degree yaw mirrors the sprite; unitEffect gets the matching flip so its effects
		// face the same way.
		transform.localRotation = Quaternion.Euler (0, 180, 0);
		if (unitEffect != null) 
		{
			unitEffect.SetDirection(TPOCharAnimation.FLIP_TYPE.HORIZONTAL);
		}
	}
	
	public void TurnRight()
	{
		transform.localRotation = Quaternion.Euler (0, 0, 0);
		
		if (unitEffect != null)
		{
			unitEffect.SetDirection(TPOCharAnimation.FLIP_TYPE.NONE);
		}
	}

	/// <summary>
	/// Restarts after Suspend: a walk under way with no idle action resumes stepping, a running
	/// idle action replays and finishes, and otherwise the character idles and both timers are
	/// armed anew.
	/// </summary>
	public void Resume()
    {
        if (Game.GameState != Game.GAME_STATE.GAMESTATE_PLAY)        // 메인이랑 전투 피격에 걸리도록
        {
            return;
        }

        // Stops any leftover loop first so two UpdateCharacterAction coroutines never step the
        // same character.
        StopAllCoroutines();

        if (_existDestination && (_currentOtherAction == TPOCharAnimation.CHAR_ANI_STATE.IDLE_ORIGIN || _currentOtherAction == TPOCharAnimation.CHAR_ANI_STATE.WALK))
        {
            charAni.SetAniState_Immediately(TPOCharAnimation.CHAR_ANI_STATE.WALK);
            StartCoroutine(UpdateCharacterAction());
        }
        else if (_currentOtherAction != TPOCharAnimation.CHAR_ANI_STATE.IDLE_ORIGIN && _currentOtherAction != TPOCharAnimation.CHAR_ANI_STATE.WALK)
        {
            charAni.SetAniState_Immediately(_currentOtherAction);
            StartCoroutine(UpdateCharacterAction());
        }
        else
        {
            charAni.SetAniState_Immediately(TPOCharAnimation.CHAR_ANI_STATE.IDLE_ORIGIN);
            InitSetCharacterActionWalk();
            InitSetCharacterOtherAction();
        }
        
    }

	/// <summary>
	/// Halts timers and coroutine but keeps every flag, so Resume can continue from the same state.
	/// </summary>
	public void Suspend()
    {
		CancelInvoke();
		StopAllCoroutines();
	}

    public void SetPosition(float x, float y)
    {
        _purposePosition = new Vector2(x, y);
        // The facing comes from the old position toward the new one; the normalized direction
        // stays in _direction until the next walk sets it.
        _direction = _purposePosition - GetPosition();
        _direction.Normalize();

        if (_direction.x < 0)
        {
            TurnLeft();
        }
        else
        {
            TurnRight();
        }

        charTrans.localPosition = _purposePosition;
        // Depth is rebuilt from y as 50 + y * Game.ObjectZValueTerm, the same rule used in
        // Translate and RandomWalkLocalPos.
        charTrans.localPosition = new Vector3(charTrans.localPosition.x, charTrans.localPosition.y, 50f + (charTrans.localPosition.y * Game.ObjectZValueTerm));
        
        if (unitActor.FsUI != null)
        {
            unitActor.FsUI.UpdateUI(charTrans.localPosition);
        }
    }

    /// <summary>
    /// Moves one step along _direction; if no ground lies under the new spot it restores the old
    /// position and returns false, which UpdateCharacterAction treats as arrival.
    /// </summary>
    public bool Translate()
    {
        // Holds the position before the step, used to roll back a step that leaves the ground.
        Vector3 nextPos = charTrans.localPosition;

        // With _direction (0.6, 0.8) a step moves by (0.24, 0.32).
        charTrans.Translate(_direction * _speed * _actionUpdateTime);
        charTrans.localPosition = new Vector3(charTrans.localPosition.x, charTrans.localPosition.y, 50f + (charTrans.localPosition.y * Game.ObjectZValueTerm));
        if (unitActor.FsUI != null)
        {
            unitActor.FsUI.UpdateUI(charTrans.localPosition);
        }

        // Reads the cached _charTrans directly; the charTrans getter earlier in this method has
        // already filled it.
        if (IsWalkByGround(_charTrans.localPosition) == false)
        {
            charTrans.localPosition = nextPos;
            return false;
        }

        return true;
    }

    public Vector2 GetPosition()
    {
        return new Vector2(charTrans.localPosition.x, charTrans.localPosition.y);
    }

    //==================================================================
    //private MEthods
    //==================================================================
    void InitSetCharacterActionWalk()
    {
        // Cancelling first keeps at most one pending walk call however often this is re-armed.
        CancelInvoke("SetCharWalkAction");
        _walkTime = Random.Range(_walkAniRanMinTime, _walkAniRanMaxTime);
        Invoke("SetCharWalkAction", _walkTime);
    }

    void InitSetCharacterOtherAction()
	{
		CancelInvoke("SetCharOtherAction");
		_actionTime = Random.Range(_actionRanMinTime, _actionRanMaxTime);
		Invoke("SetCharOtherAction", _actionTime);
	}

	/// <summary>
	/// Timer target that plays a random idle action; it stops any running walk coroutine, so a
	/// random walk in progress gives back its slot, while _existDestination stays set for the
	/// coroutine's tail to pick the walk up again.
	/// </summary>
	void SetCharOtherAction()
	{
		if (_isForcedWalk)
		{
			CancelInvoke("SetCharOtherAction");
			InitSetCharacterOtherAction();
		}

		if (charAni.AniState == TPOCharAnimation.CHAR_ANI_STATE.WALK)
        {
            --walkingCharCnt;
        }

		StopAllCoroutines();
		// The integer Random.Range excludes its upper bound, so type is 0 or 1 and only ACTION1 or
		// ACTION2 is played.
		int type = Random.Range(0, (int)RANDOM_CHARACTER_ANI.CHAR_ANI_IDLE_ACTION3);

		if (type == (int)RANDOM_CHARACTER_ANI.CHAR_ANI_IDLE_ACTION1)
        {
            charAni.SetAniState_Immediately(TPOCharAnimation.CHAR_ANI_STATE.CHAR_ANI_IDLE_ACTION1);
            _currentOtherAction = TPOCharAnimation.CHAR_ANI_STATE.CHAR_ANI_IDLE_ACTION1;
        }
        else if(type == (int)RANDOM_CHARACTER_ANI.CHAR_ANI_IDLE_ACTION2)
        {
            charAni.SetAniState_Immediately(TPOCharAnimation.CHAR_ANI_STATE.CHAR_ANI_IDLE_ACTION2);
            _currentOtherAction = TPOCharAnimation.CHAR_ANI_STATE.CHAR_ANI_IDLE_ACTION2;
        }

        StartCoroutine(UpdateCharacterAction());
    }

    /// <summary>
    /// Makes up to _maxWalkRandomCnt tries; each draws offsets, lets GetDirectionCheck sign them,
    /// and keeps the spot if ground is under it, stopping early only when no tag_WorkingActor
    /// target is there either.
    /// </summary>
    Vector3 RandomWalkLocalPos(int minX, int maxX, int minY, int maxY)
    {
        Vector2 randomWalkPos = Vector2.zero;
        Vector3 randomLocalPos = Vector3.zero;
        bool isInGround = false;
        bool isNotInUnit = false;
        int count = 0;

        do
        {
            isInGround = false;
            isNotInUnit = false;

            // For example a draw of (120, 80) with direction (-1, 0) becomes an offset of (-120,
            // 0); a zero direction counts as a failed try.
            randomWalkPos.x = Mathf.FloorToInt(Random.Range(minX, maxX));
            randomWalkPos.y = Mathf.FloorToInt(Random.Range(minY, maxY));

            Vector2 random = GetDirectionCheck(randomWalkPos);
			
            if (random != Vector2.zero)
            {
                randomWalkPos.x *= random.x;
                randomWalkPos.y *= random.y;

				Vector3 centerLocalPos = new Vector3(charTrans.localPosition.x + randomWalkPos.x, charTrans.localPosition.y + randomWalkPos.y, 50f + ((charTrans.localPosition.y + randomWalkPos.y) * Game.ObjectZValueTerm));
				isInGround = IsWalkByGround(centerLocalPos);

				if (isInGround)
				{
					randomLocalPos = centerLocalPos;
				}

				isNotInUnit = IsWalkByUnit(centerLocalPos);
            }
            count++;

            if (isInGround && isNotInUnit)
            {
                break;
            }
        }
        while (count < _maxWalkRandomCnt);

        // Returns the last on-ground spot found, or Vector3.zero when no try hit ground; callers
        // store it in a Vector2, dropping z.
        return randomLocalPos;
    }

    /// <summary>
    /// Scores eight directions by probing pos mirrored into each and counting other characters
    /// whose current spot or destination lies within 100 units of the probe on both axes.
    /// Off-ground probes are never scored. Returns a random pick among the lowest scores, or zero
    /// when no probe hits ground or no direction scores five or less.
    /// </summary>
    Vector2 GetDirectionCheck(Vector2 pos)
    {
        // Scans every UnitActor under the UnitsLayer object on each call, so that object must
        // exist.
        GameObject unitsLayer = GameObject.Find("UnitsLayer");
        UnitActor[] playerCharList = unitsLayer.GetComponentsInChildren<UnitActor>();
        List<Vector2> dirList = new List<Vector2>();
        dirList.Add(new Vector2(-1, -1));
        dirList.Add(new Vector2(-1, 1));
        dirList.Add(new Vector2(1, -1));
        dirList.Add(new Vector2(1, 1));
        dirList.Add(new Vector2(1, 0));
        dirList.Add(new Vector2(0, 1));
        dirList.Add(new Vector2(-1, 0));
        dirList.Add(new Vector2(0, -1));
        Dictionary<Vector2, int> dirCheckList = new Dictionary<Vector2, int>();
        int dirDistance = 100; //체크 영역 사이즈

        for (int i = 0; i < dirList.Count; ++i)
        {
            // IsWalkByGround only uses x and y, so the z computed here has no effect on the check.
            Vector3 check = new Vector3(charTrans.localPosition.x + pos.x * dirList[i].x, charTrans.localPosition.y + pos.y * dirList[i].y, 50f + ((charTrans.localPosition.y + pos.y) * Game.ObjectZValueTerm));
            //무빙존 체크
            bool ground = IsWalkByGround(check);

            if (ground)
            {
                if (!dirCheckList.ContainsKey(dirList[i]))
                {
                    dirCheckList.Add(dirList[i], 0);
                }

                Transform parent = transform.parent;

                for (int j = 0; j < playerCharList.Length; ++j)
                {
                    Vector3 localpos = 	playerCharList[j].transform.localPosition;
                    
                    CharTransition ct = playerCharList[j].GetCT();
                    
                    if (ct != null)
                    {
                        if (parent != null)
                        {
                            // Skips this character by comparing its parent's name with each
                            // actor's name.
                            if (!parent.name.Equals(playerCharList[j].name))
                            {
                            	// A walking character is counted at both its destination and its
                            	// current spot, so it can add 2 to one direction.
                            	if (ct._existDestination)
	                            {
		                            localpos.x = ct.purposePosition.x;
		                            localpos.y = ct.purposePosition.y;
	
		                            if (localpos.x < check.x + dirDistance &&
		                                localpos.x > check.x - dirDistance &&
		                                localpos.y < check.y + dirDistance &&
		                                localpos.y > check.y - dirDistance)
		                            {
		                                dirCheckList[dirList[i]]++;
		                            }
	                            }
	
	                            localpos = playerCharList[j].transform.localPosition;
	
	                            if (localpos.x < check.x + dirDistance &&
	                                localpos.x > check.x - dirDistance &&
	                                localpos.y < check.y + dirDistance &&
	                                localpos.y > check.y - dirDistance)
	                            {
		                            dirCheckList[dirList[i]]++;
	                            }
                            }   
                        }
                    }
                }
            }
        }
        if (dirCheckList.Count > 0)
        {
            var iter = dirCheckList.GetEnumerator();
            // For example scores (1,0):1, (-1,-1):3, (0,1):1 give lowCount [(1,0), (0,1)] in any
            // enumeration order, as a lower score clears the list and a tie adds to it.
            int count = 5;
            List<Vector2> lowCount = new List<Vector2>();
            while (iter.MoveNext())
            {
                if (iter.Current.Value <= count)
                {
                    if (count > iter.Current.Value)
                    {
                        lowCount.Clear();
                    }
                    count = iter.Current.Value;
                    lowCount.Add(iter.Current.Key);
                }
            }
            dirCheckList.Clear();
            if (lowCount.Count == 0)
            {
                return Vector2.zero;
            }
            int randomindex = Random.Range(0, lowCount.Count);
            var ret = lowCount[randomindex];
            lowCount.Clear();
            return ret;
        }
        return Vector2.zero;
    }

    /// <summary>
    /// Casts a ray along +z from z = -500 at (x, y) and is true when Util.GetRaycastTarget returns
    /// an object for tag_Ground.
    /// </summary>
    bool IsWalkByGround(Vector3 walkLocalPos)
    {
        Vector3 location = new Vector3(walkLocalPos.x, walkLocalPos.y, -500.0f);
        Ray rayObject = new Ray(location, new Vector3(0.0f, 0.0f, 1.0f));
        GameObject ground = Util.GetRaycastTarget(rayObject, "tag_Ground");

		if (ground != null)
		{
			return true;
		}

		return false;
    }

	/// <summary>
	/// Same ray as IsWalkByGround, but true when no tag_WorkingActor target is found, that is when
	/// the spot is free of other actors.
	/// </summary>
	bool IsWalkByUnit(Vector3 walkLocalPos)
	{
		Vector3 location = new Vector3(walkLocalPos.x, walkLocalPos.y, -500.0f);
		Ray rayObject = new Ray(location, new Vector3(0.0f, 0.0f, 1.0f));
		GameObject cts = Util.GetRaycastTarget(rayObject, "tag_WorkingActor");

		if (cts == null)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Starts stepping toward _purposePosition; callers must set _purposePosition and _direction
	/// first.
	/// </summary>
	void CommonWalkAction()
	{
		_existDestination = true;
		// Set before the coroutine starts, because its loop runs only while AniState is WALK.
		charAni.AniState = TPOCharAnimation.CHAR_ANI_STATE.WALK;

		if (_direction.x < 0)
		{
			TurnLeft();
		}
		else
		{
			TurnRight();
		}

		StopAllCoroutines();
		StartCoroutine(UpdateCharacterAction());
	}

	/// <summary>
	/// Timer target for a random walk; it also serves as the retry when arrival lands on another
	/// character.
	/// </summary>
	void SetCharWalkAction()
    {
        CancelInvoke("SetCharWalkAction");
        
        if (walkingCharCnt <= maxWalkingCharCnt)
        {
            // Set before the state check, so an idle action already playing leaves a pending
            // destination that the coroutine's tail walks to after the action.
            _existDestination = true;
            _purposePosition = RandomWalkLocalPos(_walkRandomXMin, _walkRandomXMax, _walkRandomYMin, _walkRandomYMax);

            //걷기 상태일 때 목적지 없이 파괴되면 길을 잃는다... (무한 루프를 돌게 됨)
            if (charAni.AniState == TPOCharAnimation.CHAR_ANI_STATE.IDLE_ORIGIN || charAni.AniState == TPOCharAnimation.CHAR_ANI_STATE.WALK)
            {
                _isLastAttackAction = false;
                _isForcedWalk = false;
                _direction = _purposePosition - GetPosition();
                _direction.Normalize();
                CommonWalkAction();
                ++walkingCharCnt;
            }
            else
            {
                // An idle action is playing, so the walk is retried after a new delay.
                InitSetCharacterActionWalk();
            }
        }
        else
        {
            // The shared walk limit is reached; the walk is retried after a new delay.
            InitSetCharacterActionWalk();
        }
    }

    public void SetCharWalkAsideAction()
    {
        // A random walk in progress gives its walking slot back, as this walk takes none.
        if (charAni.AniState == TPOCharAnimation.CHAR_ANI_STATE.WALK && !_isForcedWalk)
            --walkingCharCnt;
        // Re-arms only the idle-action timer; the walk timer comes back on arrival.
        CancelInvoke("SetCharWalkAction");
        CancelInvoke("SetCharOtherAction");
        StopAllCoroutines();
        InitSetCharacterOtherAction();

        _purposePosition = RandomWalkLocalPos(_walkAsideRandomXMin, _walkAsideRandomXMax, _walkAsideRandomYMin, _walkAsideRandomYMax);
        _isForcedWalk = true;
        _isLastAttackAction = false;
        _direction = _purposePosition - GetPosition();
        _direction.Normalize();
        CommonWalkAction();
    }

    /// <summary>
    /// Walks to a given position in about time seconds, holds no walk slot, and ends with the
    /// one-second CHAR_ANI_IDLE_ACTION2 pose.
    /// </summary>
    public void SetForcedCharWalkAction(Vector3 position, float time)
    {
        // A random walk in progress gives its walking slot back, as this walk takes none.
        if (charAni.AniState == TPOCharAnimation.CHAR_ANI_STATE.WALK && !_isForcedWalk)
            --walkingCharCnt;
        CancelInvoke("SetCharWalkAction");
        CancelInvoke("SetCharOtherAction");
        StopAllCoroutines();
        InitSetCharacterOtherAction();
        _isForcedWalk = true;
        _isLastAttackAction = true;

        _purposePosition = position;
        _direction = _purposePosition - GetPosition();
        // Left unnormalized so each step covers delta / time * 0.02; for a delta of (100, 0) and
        // time 2, _direction is (2.5, 0) and each step moves 2.5 * 20 * 0.02 = 1 unit, about 100
        // steps in 2 seconds.
        _direction = _direction / _speed / time;
		
        CommonWalkAction();
    }
    /// <summary>
    /// First steps a walk until arrival, then, if an idle action is the current state, waits out
    /// its length, idles one second and either resumes a pending walk or re-arms the idle-action
    /// timer.
    /// </summary>
    IEnumerator UpdateCharacterAction()
    {
        if (_existDestination)
        {
            while (charAni.AniState == TPOCharAnimation.CHAR_ANI_STATE.WALK)
            {
                bool isMove = Translate();

	            // Arrival is within 16 units or on a blocked step; for example (100, 50) against a
	            // target of (110, 60) is about 14.1 away and counts as arrived.
	            if (Vector3.Distance(GetPosition(), _purposePosition) < 16.0f || !isMove)
                {
                    _existDestination = false;
                    charAni.SetAniState_Immediately(TPOCharAnimation.CHAR_ANI_STATE.IDLE_ORIGIN);
                    // A null or empty result means the character stopped clear of others.
                    List<UnitActor> otherCharacterList = UnitActor.IsCrashWithOtherCharacterByCharTransition(transform);

                    if (otherCharacterList == null || otherCharacterList.Count <= 0)
                    {
                        if (_isLastAttackAction)
                        {
                            charAni.SetAniState_Immediately(TPOCharAnimation.CHAR_ANI_STATE.CHAR_ANI_IDLE_ACTION2);
                            yield return new WaitForSeconds(1f);
                            charAni.SetAniState_Immediately(TPOCharAnimation.CHAR_ANI_STATE.IDLE_ORIGIN);

                            _isLastAttackAction = false;
                        }

                        // Only random walks took a slot in SetCharWalkAction, so only they release
                        // one here.
                        if (!_isForcedWalk)
                        {
                            --walkingCharCnt;
                        }

                        _isForcedWalk = false;

                        InitSetCharacterActionWalk();
                    }
                    else
                    {
                        if (!_isForcedWalk)
                        {
                            --walkingCharCnt;
                        }

                        // The character landed on another, so a new destination is drawn at once.
                        SetCharWalkAction();
                    }
                }

                yield return new WaitForSeconds(_actionUpdateTime);
            }
        }

        // Reached with an idle action as the current state, whether started by SetCharOtherAction
        // or replayed by Resume.
        if (charAni.AniState != TPOCharAnimation.CHAR_ANI_STATE.IDLE_ORIGIN &&
            charAni.AniState != TPOCharAnimation.CHAR_ANI_STATE.WALK)
        {
            yield return new WaitForSeconds(charAni.GetCurrentAniTime(_currentOtherAction));

            charAni.SetAniState_Immediately(TPOCharAnimation.CHAR_ANI_STATE.IDLE_ORIGIN);
            yield return new WaitForSeconds(1f);

            // Still set when a walk timer fired during the action or the action cut a walk short.
            if (_existDestination)
            {
                SetCharWalkAction();
            }
            else
            {
                charAni.SetAniState_Immediately(TPOCharAnimation.CHAR_ANI_STATE.IDLE_ORIGIN);
            }

            _currentOtherAction = TPOCharAnimation.CHAR_ANI_STATE.IDLE_ORIGIN;
            InitSetCharacterOtherAction();
        }
	}

	/// <summary>
	/// Resets every flag, coroutine and both timers but leaves walkingCharCnt untouched and arms
	/// nothing; callers must re-arm the timers.
	/// </summary>
	public void AllClearAction()
    {
        charAni.AniState = TPOCharAnimation.CHAR_ANI_STATE.IDLE_ORIGIN;
        _existDestination = false;
        _isLastAttackAction = false;
        _isForcedWalk = false;
        StopAllCoroutines();
        CancelInvoke("SetCharWalkAction");
        CancelInvoke("SetCharOtherAction");
    }

    ///영웅이동끊김
    public void CancelHeroMove()
    {
        // Any walk with a destination, forced or not, takes one off the shared count, and the
        // clamp keeps it from going below zero.
        if(_existDestination)
        {
          --walkingCharCnt;
          walkingCharCnt = Mathf.Max(0, walkingCharCnt);          
        }
        
        AllClearAction();
        InitSetCharacterActionWalk();
        InitSetCharacterOtherAction();
    }
}
