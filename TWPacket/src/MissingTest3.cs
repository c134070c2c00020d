/*
 * MonoBehaviour that only holds a SpriteText reference, set from the inspector.
 */
using UnityEngine;

public class MissingTest3 : MonoBehaviour
{
    public SpriteText text;
}
