using System;
using UnityEngine;

[System.Serializable]
public class Ticket : TWElement
{
    public int image_id;

    public Ticket()
    {

    }

    /// <summary>
    /// Linear search for the first ticket with this rsc_id. Returns null when none matches.
    /// </summary>
    public static Ticket Get_Data(int id)
    {
        Ticket Ch = null;

        foreach (Ticket temp in Game.ticketRSCList)
        {
            if (temp.rsc_id == id)
            {
                Ch = temp;
                break;
            }
        }

        return Ch;
    }

    /// <summary>
    /// Loads "Prefabs/TreasureBox/" plus the image_id, so image_id 3 gives "Prefabs/TreasureBox/3".
    /// Returns null for an unknown rsc_id.
    /// </summary>
    public GameObject Get_Prefab()
    {
        GameObject temp = null;
        Ticket tic = Get_Data(this.rsc_id);
        if (tic != null)
        {
            temp = (GameObject)UnityEngine.GameObject.Instantiate(Game.contents.Load("Prefabs/TreasureBox/" + tic.image_id, typeof(GameObject)));
        }
        return temp;
    }

    /// <summary>
    /// Expects the prefab to carry a SpriteRoot. The instance is named after its image_id.
    /// </summary>
    public GameObject Get_Prefab(float width, float height, string layer, Camera renderCamera, bool hide = false)
    {
        GameObject temp = this.Get_Prefab();

        if (temp == null)
            return null;

        Ticket tic = Get_Data(this.rsc_id);
        temp.name = tic.image_id.ToString();
        temp.layer = LayerMask.NameToLayer(layer);

        SpriteRoot root = temp.GetComponent<SpriteRoot>();
        root.Hide(hide);
        root.renderCamera = renderCamera;
        root.SetSize(width, height);

        return temp;
    }
}
