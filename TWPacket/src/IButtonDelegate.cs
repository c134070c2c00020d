using UnityEngine;

/// <summary>
/// Receives the state key a button settles on. ToggleButton passes its newly selected state.
/// </summary>
public interface IButtonDelegate
{
    void OnButton( string eventName );
}
