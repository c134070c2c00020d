/*
 * Base component for objects placed on a tile grid. It stores the column and row of the ground
 * tile under the object, a rotation index, a lock flag, an element and an ID. Size and center come
 * from a SpriteRoot on the same object when there is one, otherwise from the BoxCollider on a
 * fixed-named collider child. MoveActor_ByPickup refreshes the stored cell from a raycast, while
 * the static helpers go the other way, from a collider member up two parents to its actor.
 * CreateDropItemAniNumber draws a random animation number that is not in DroppedItemAniNumberList,
 * and subclasses supply click handling and the model object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Runtime.CompilerServices;

public abstract class TWActor : MonoBehaviour
{
    // Instance variable
    int x_Index0X0Collider = 0; // In ActorSystem.MapEditing, In MoveActor_ByPickup
    int y_Index0X0Collider = 0;
    int rotateIndex = 0;        // 0-Zero, 1-Left, 2-Back, 3-Right

    bool isLocked;              // 건설 중인지(=건설할 수 있는 상태인지)를 판단할 때 사용 -> 설치 or 미설치 판단할 때 사용
    TWElement itemElement;      // 건축물을 삭제하기 위한 데이터들이 있음
    int objectID = 0;

    // 아이템 AniNumber
    List<int> DroppedItemAniNumberList = new List<int> ();
    /// <summary>
    /// Scratch list of candidate numbers: CreateDropItemAniNumber fills it and empties it again
    /// within a single call.
    /// </summary>
    List<int> RandomItemAniNumberList = new List<int>();     // 후보들

    public bool IsLocked
    {   // TWCosntruction, TWBattleActor
        get { return isLocked; }
        set { isLocked = value; }
    }

    public int X_Index0X0Collider
    {   // In ActorSystem.MapEditing
        get { return x_Index0X0Collider; }
        set { x_Index0X0Collider = value; }
    }

    public int Y_Index0X0Collider
    {   // In ActorSystem.MapEditing
        get { return y_Index0X0Collider; }
        set { y_Index0X0Collider = value; }
    }

    public int RotateIndex
    {   // In ActorSystem.MapEditing, In SetRotateConstruction
        get { return rotateIndex; }
        set { rotateIndex = value; }
    }
    
    /// <summary>
    /// Casts a ray from the object's position along +z, takes the object it hits with tag
    /// "tag_Ground", and copies that tile's Column and Row into the stored indices. It returns true
    /// if either index changed; for example, stored (3,5) with a hit tile at column 3, row 6 sets Y
    /// to 6 and returns true.
    /// </summary>
    public bool MoveActor_ByPickup()
    {   
        bool isChanged = false;
        Ray ray = new Ray(gameObject.transform.position, new Vector3(0, 0, 1));
        GameObject groundTile = Util.GetRaycastTarget(ray, "tag_Ground");

        ColliderTileInfo tileInfo = groundTile.GetComponent<ColliderTileInfo>();

        if (X_Index0X0Collider != tileInfo.Column)
        {
            isChanged = true;
            X_Index0X0Collider = tileInfo.Column;
        }

        if (Y_Index0X0Collider != tileInfo.Row)
        {
            isChanged = true;
            Y_Index0X0Collider = tileInfo.Row;
        }

        // The rotation is reset on every call, even when the method returns false, so a caller
        // that sees false can still find RotateIndex changed from, say, 2 to 0.
        RotateIndex = 0; // 좌표가 안바뀌더라도 회전각도까지 바뀔수 있어서 따로 수정했어

        return isChanged;
    }

    public void Delete()
    {   // 삭제하려는 오브젝트가 QueueActorDeleteUI 때문에 DestroyImmediate 해야되
        // DestroyImmediate removes the object at once rather than at the end of the frame, so
        // later code in the same frame no longer finds it.
        DestroyImmediate(gameObject);
    }

    public int ObjectID
    {   // 자기 자신이 어떤 오브젝트인지 확인할 수 있는 ID
        get { return objectID; }
        set { objectID = value; }
    }

    public TWElement ItemElement
    {
        get { return itemElement; }
        set { itemElement = value; }
    }

    /// <summary>
    /// Uses the sprite's width when a SpriteRoot is on this object; otherwise uses the x size of
    /// the BoxCollider on the 0*0 collider child. Height below follows the same rule with y.
    /// </summary>
    public float Width
    {
        get
        {
            SpriteRoot sprite = gameObject.GetComponent<SpriteRoot>();
            if(sprite != null)
            {
                return sprite.width;
            }
            BoxCollider collider = GetColliderObject().GetComponent<BoxCollider>();
            return collider.size.x;
        }
    }

    public float Height
    {
        get
        {
            SpriteRoot sprite = gameObject.GetComponent<SpriteRoot>();
            if (sprite != null)
            {
                return sprite.height;
            }
            BoxCollider collider = GetColliderObject().GetComponent<BoxCollider>();
            return collider.size.y;
        }
    }

    /// <summary>
    /// With a sprite, the center is simply localPosition. Otherwise the collider's center x/y is
    /// added as an offset and z is left as is.
    /// </summary>
    public Vector3 Center
    {   // BattleActor는 Collider가 없기때문에 position으로 대체해야됨
        get
        {
            SpriteRoot sprite = gameObject.GetComponent<SpriteRoot>();
            if (sprite != null)
            {
                return new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);
            }
            BoxCollider collider = GetColliderObject().GetComponent<BoxCollider>();
            return new Vector3(transform.localPosition.x + collider.center.x, transform.localPosition.y + collider.center.y, transform.localPosition.z);
        }
        set
        {
            // The setter inverts the getter: with collider center (1,2), setting (10,10,5) places
            // the object at (9,8,5), and reading Center then gives (10,10,5) back.
            Vector3 center = value;
            SpriteRoot sprite = gameObject.GetComponent<SpriteRoot>();
            if (sprite != null)
            {
                transform.localPosition = new Vector3(center.x, center.y, center.z);
            }
            else
            {
                BoxCollider collider = GetColliderObject().GetComponent<BoxCollider>();
                transform.localPosition = new Vector3(center.x - collider.center.x, center.y - collider.center.y, center.z);
            }
        }
    }
    public static GameObject GetActorObjectOfCollider(GameObject colliderObject)
    {
        // Expects the collider member to be a grandchild of the actor
        // (actor/ConstructionCollider/member), the same layout GetColliderObject walks down.
        return colliderObject.transform.parent.parent.gameObject;
    }

    public GameObject GetColliderObject()
    {   // 0*0짜리 변수를 한개만 받아오므로 collider는 [0*0] collider를 건설물마다 한개씩 갖고있음
        // Looks the two children up by name. If either is absent, Find returns null and reading
        // gameObject throws.
        return gameObject.transform.Find("ConstructionCollider").Find("ConstructionColliderMember_0*0").gameObject;
    }

    // DroppedItemAniNumber 리스트를 받아오고, 프리팹 갯수 16가지 중에, 리스트에 없는 번호들을 후보에 추가
    // 후보들 중에 하나를 랜덤으로 뽑아줌
    public int CreateDropItemAniNumber()
    {
        int selectedNumber = 0;
        int selectedAniNumber = 0;

        // Candidates are the numbers 1 through 16 (i + 1). With {2, 5} already dropped, 14
        // candidates remain.
        for (int i = 0; i < 16; i++)
        {
            bool isOverlap = false;
            for (int j = 0; j < DroppedItemAniNumberList.Count; j++)
            {
                if (DroppedItemAniNumberList[j] == i + 1)
                {
                    isOverlap = true;
                    break;
                }
            }

            if (!isOverlap)
            {
                RandomItemAniNumberList.Add(i + 1);
            }
        }

        // The integer Random.Range excludes its upper bound, so with 14 candidates the index falls
        // in 0..13.
        selectedNumber = UnityEngine.Random.Range(0, RandomItemAniNumberList.Count);
        selectedAniNumber = RandomItemAniNumberList[selectedNumber];
        // Emptying the candidates here makes each call rebuild them from scratch; otherwise
        // numbers would pile up as duplicates and skew the draw.
        RandomItemAniNumberList.Clear();

        return  selectedAniNumber;
    }

    public static TWActor GetTWActor_OfColliderObject(GameObject colliderObject)
    {
        // Same two-level walk up as GetActorObjectOfCollider; GetComponent gives null when the
        // grandparent has no TWActor.
        return colliderObject.transform.parent.parent.gameObject.GetComponent<TWActor>();
    }

    public abstract void ResponseByClicked();   // 버튼 처리(ColliderScript)

    public abstract GameObject GetModelingObject(); // 포톤(ModelingBehavior)
}
