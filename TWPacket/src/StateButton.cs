using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A button made of one image per state, keyed by state name. The owner is told the key of the
/// state the button settles on; subclasses decide how a tap moves between states.
/// </summary>
public abstract class StateButton : MonoBehaviour
{
    protected IButtonDelegate _owner = null;
    protected Dictionary< string, IUIObject > _state_images = new Dictionary< string, IUIObject >();
    protected string _current_state = string.Empty;

    protected abstract void ChangeStateImage();

    protected abstract void OnInput( ref POINTER_INFO ptr );

    /// <summary>
    /// The key under which the given image is registered, or null when it is none of this
    /// button's images.
    /// </summary>
    protected string Get_State_Key( IUIObject obj )
    {
        foreach ( KeyValuePair< string, IUIObject > kv in _state_images )
        {
            if ( kv.Value == obj )
            {
                return kv.Key;
            }
        }

        return null;
    }
}
