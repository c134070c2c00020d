/*
 * Abstract base for game states, holding a GAME_STATE, a SUB_GAME_STATE and a GS_State progress
 * value. A concrete subclass must implement every abstract hook; only __ne77b9a9ae9e30b0dbdb6f510
 * has an empty default.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class GameStateObject
{
	// Fields
	public string m_DebugGameStateString;

	private Game.GAME_STATE m_GameState;

	private Game.SUB_GAME_STATE m_SubGameState;

	/// <summary>
	/// Starts as NONE and becomes FIRSTSTART whenever SetState(GAME_STATE) is called. It is
	/// protected, so subclasses can read and write it.
	/// </summary>
	protected GameStateObject.GS_State m_BGSState;

	// Set by Game when the state is registered; SceneLoadState loads this scene before the state.
	public string sceneName;

	// Methods
	protected GameStateObject()
	{
		this.m_BGSState = GameStateObject.GS_State.NONE;
	}
	public abstract IEnumerator __nca358758f6d27e6cf4527293();
	public abstract void __n4bf5122f344554c53bde2ebb();
	public abstract void __ndbc1b4c900ffe48d575b5da5();
	public abstract void __n084fed08b978af4d7d196a74();
	public abstract void __ne52d9c508c502347344d8c07();
	public virtual void __ne77b9a9ae9e30b0dbdb6f510()
	{
		return;
	}

	public abstract void __nbeead77994cf573341ec17b5();
	public abstract void __n2b4c342f5433ebe591a1da77();

	public GS_State GSState
	{
		get
		{
			return this.m_BGSState;
		}
	}

	public void SetState(Game.GAME_STATE eState) // Set GameState Value
	{
		this.m_GameState = eState;
		this.m_BGSState = GS_State.FIRSTSTART;
	}

	/// <summary>
	/// Unlike the GAME_STATE overload, this one leaves GSState unchanged.
	/// </summary>
	public void SetState(Game.SUB_GAME_STATE subsate)
	{
		this.m_SubGameState = subsate;
	}

	public Game.GAME_STATE GameState // Get GameState
	{
		get
		{
			return this.m_GameState;
		}

	}
	
	public Game.SUB_GAME_STATE SubGameState
	{
		get
		{
			return this.m_SubGameState;
		}

	}

	// Nested Types
	public enum GS_State
	{
		/// <summary>
		/// NONE is -1, so the values that follow count up from 0, starting with FIRSTSTART.
		/// </summary>
		NONE = -1,
		FIRSTSTART,
		STARTSTART,
		STARTFINISH,
		ENDSTART,
		ENDFINISH
	}
}
