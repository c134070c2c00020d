/*
 * Sets the draw layer of each managed sprite under this object, including inactive ones, from its
 * depth, so sprites with larger accumulated z draw on lower layers.
 */
using UnityEngine;

public class Popup_SpriteManager : MonoBehaviour {

    private void Awake()
    {
        SpriteRoot[] childSprites = GetComponentsInChildren<SpriteRoot>( true );
        
        foreach( SpriteRoot sprite in childSprites )
        {
            if(!sprite.Managed)
                continue;

            sprite.drawLayer = -(int)FindZTransform(sprite.gameObject);
        }
    }

    /// <summary>
    /// Adds the object's own local z to ten times each parent's local z, stopping before the
    /// nearest Popup_SpriteManager. For example, z 2 under a parent with z 3 gives 32, so the draw
    /// layer is -32.
    /// </summary>
    float FindZTransform(GameObject obj)
    {
        float totalZ = 0f;
        totalZ += obj.transform.localPosition.z;

        Transform parent = obj.transform.parent;
        while(parent != null)
        {
            if(parent.GetComponent<Popup_SpriteManager>() != null)
                break;

            totalZ += parent.localPosition.z * 10f;
            parent = parent.parent;
        }

        return totalZ;
    }
}
