using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// With two states, a tap always switches to the state whose key differs from the tapped image's
/// key.
/// </summary>
public class ToggleButton : StateButton
{
    protected override void ChangeStateImage()
    {
        foreach( KeyValuePair< string, IUIObject > kv in _state_images )
        {
            ((SpriteRoot)kv.Value).Hide( kv.Key != _current_state );
        }
    }

    protected override void OnInput( ref POINTER_INFO ptr )
    {
        if ( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP )                              return;

        if ( _owner == null )						                                return;
        
        IUIObject obj = ptr.targetObj;
        string state_key = Get_State_Key( obj );

		// Keeps the last key that differs from the tapped one; with two entries that is the other
		// state.
		foreach ( KeyValuePair< string, IUIObject > kv in _state_images )
		{
			if ( kv.Key != state_key )
			{
				_current_state = kv.Key;
			}
		}
		
        _owner.OnButton( _current_state );
    }
}
