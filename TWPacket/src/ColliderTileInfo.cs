using UnityEngine;

/// <summary>Where a ground tile lies in the map's grid (TWActor reads the tile under the actor).</summary>
public class ColliderTileInfo : MonoBehaviour
{
    public int Column;
    public int Row;
}
