/*
 * Lays out listed sprite and text objects in a row or column centred on the parent's local origin,
 * with a fixed gap between neighbours. UpdatePosition runs on Start and on every FixedUpdate, in
 * edit mode too, so the layout follows changes in visibility, size and scale. The Add, Remove,
 * Insert and Clear methods change the list it reads. Each layout makes two passes with the same
 * visibility tests: the first sums sizes and gaps, the second places each object's centre on the
 * chosen axis and leaves its other two coordinates as they were.
 */
using System.Collections.Generic;

using UnityEngine;

/** This script is attatched to a GameObject that holds a bunch of Sprite widgets.
*  This script will align those widgets to let them look center in the parent GameObject.
*/
[ExecuteInEditMode]
public sealed class AlignCenterObjects : MonoBehaviour
{
    /// <summary>
    /// Any value other than HORIZONTAL takes the vertical layout.
    /// </summary>
    private enum AlignMode
    {
        HORIZONTAL,
        VERTICAL,
    }

    // which mode should the objects aligned
    [SerializeField] private AlignMode alignMode;

    // object spacing for each two objects in leftright order
    [SerializeField] private float objectSpacing;

    //  object parent for all objects need to be aligned
    [SerializeField] private List<GameObject> alignObjectList = new List<GameObject>();

    void Start()
    {
        UpdatePosition();
    }

    /// <summary>
    /// Re-runs the layout every fixed step, so changes to text or visibility are picked up without
    /// an explicit call.
    /// </summary>
    void FixedUpdate()
    {
        UpdatePosition();
    }

    public void AddObject(GameObject obj)
    {
        if (obj == null)
        {
            return;
        }
        alignObjectList.Add(obj);
    }

    /// <summary>
    /// Removing a null or absent object does nothing.
    /// </summary>
    public void RemoveObject(GameObject obj)
    {
        if (obj == null)
        {
            return;
        }
        if (alignObjectList.Contains(obj) == false)
        {
            return;
        }
        bool result = alignObjectList.Remove(obj);
    }

    public void ClearList()
    {
        alignObjectList.Clear();
    }

    /// <summary>
    /// Only indices of existing entries are accepted, so an index equal to ListCount is rejected;
    /// AddObject appends instead.
    /// </summary>
    public void InsertObject(int index, GameObject obj)
    {
        if (index < 0)
        {
            return;
        }
        if (index >= alignObjectList.Count)
        {
            return;
        }
        if (obj == null)
        {
            return;
        }

        alignObjectList.Insert(index, obj);

    }

    public int ListCount
    {
        get
        {
            return alignObjectList.Count;
        }
    }

    /** This function will automatically align the objects to let them align in the center of parent.
    */
    public void UpdatePosition()
    {
        if (alignObjectList.Count == 0)
        {
            return;
        }

		if (alignMode == AlignMode.HORIZONTAL)
		{
	        float totalWidth = 0;
	        int placedCount = 0;
	        // Objects are skipped when inactive, when their MeshRenderer is disabled, or when
	        // their SpriteRoot or SpriteText is fully transparent. An object with neither
	        // component adds no width and is skipped when placing.
	        for (int i = 0; i < alignObjectList.Count; i++)
	        {
	            GameObject obj = alignObjectList[i];
	            if (obj.activeInHierarchy == false || obj.activeSelf == false)
	            {
	                continue;
	            }
	            if (obj.GetComponent<MeshRenderer>() != null && obj.GetComponent<MeshRenderer>().enabled == false)
	            {
	                continue;
	            }
	            if (obj.GetComponent<SpriteRoot>() != null && obj.GetComponent<SpriteRoot>().Color.a == 0.0f)
	            {
	                continue;
	            }
	            if (obj.GetComponent<SpriteText>() != null && obj.GetComponent<SpriteText>().Color.a == 0.0f)
	            {
	                continue;
	            }
	            float widthBefore = totalWidth;
	            if (obj.GetComponent<SpriteRoot>() != null)
	            {
	                totalWidth += obj.GetComponent<SpriteRoot>().width * Mathf.Abs(obj.transform.localScale.x);
	            }
	            else if (obj.GetComponent<SpriteText>() != null)
	            {
	                totalWidth += obj.GetComponent<SpriteText>().TotalWidth * Mathf.Abs(obj.transform.localScale.x);
	            }
	            // The gap is added only from the second object that actually adds width, so n
	            // sized objects get n - 1 gaps.
	            if (totalWidth != widthBefore && placedCount++ > 0)
	            {
	                totalWidth += objectSpacing;
	            }
	        }

	        float xposofobj = 0f;
	        int count = 0;
	        for (int i = 0; i < alignObjectList.Count; i++)
	        {
	            GameObject obj = alignObjectList[i];
	            if (obj.activeInHierarchy == false || obj.activeSelf == false)
	            {
	                continue;
	            }
	            if (obj.GetComponent<MeshRenderer>() != null && obj.GetComponent<MeshRenderer>().enabled == false)
	            {
	                continue;
	            }
	            if (obj.GetComponent<SpriteRoot>() != null && obj.GetComponent<SpriteRoot>().Color.a == 0.0f)
	            {
	                continue;
	            }
	            if (obj.GetComponent<SpriteText>() != null && obj.GetComponent<SpriteText>().Color.a == 0.0f)
	            {
	                continue;
	            }

	            float objWidth = 0f;
	            if (obj.GetComponent<SpriteRoot>() != null)
	            {
	                objWidth = obj.GetComponent<SpriteRoot>().width * Mathf.Abs(obj.transform.localScale.x) / 2.0f;
	            }
	            else if (obj.GetComponent<SpriteText>() != null)
	            {
	                objWidth = obj.GetComponent<SpriteText>().TotalWidth * Mathf.Abs(obj.transform.localScale.x) / 2.0f;
	            }

	            if (objWidth == 0f)
	            {
	                continue;
	            }

	            // Places the centre at the row's left edge, plus the widths of earlier objects,
	            // plus half its own width, plus one gap per earlier object. Example: widths 10 and
	            // 20 with spacing 2 give a total of 32. The first centre is -16 + 0 + 5 = -11 and
	            // the second is -16 + 10 + 10 + 2 = 6, so the row spans -16 to 16.
	            obj.transform.localPosition = new Vector3(
	                -totalWidth / 2.0f + xposofobj + objWidth + count * objectSpacing, obj.transform.localPosition.y, obj.transform.localPosition.z
	            );
	            xposofobj = xposofobj + objWidth * 2.0f;

	            count++;
	        }
		}else
		{
			float totalHeight = 0;
			int placedCount = 0;
			for (int i = 0; i < alignObjectList.Count; i++)
			{
			    GameObject obj = alignObjectList[i];
			    if (obj.activeInHierarchy == false || obj.activeSelf == false)
			    {
			        continue;
			    }
			    if (obj.GetComponent<MeshRenderer>() != null && obj.GetComponent<MeshRenderer>().enabled == false)
			    {
			        continue;
			    }
			    if (obj.GetComponent<SpriteRoot>() != null && obj.GetComponent<SpriteRoot>().Color.a == 0.0f)
			    {
			        continue;
			    }
			    if (obj.GetComponent<SpriteText>() != null && obj.GetComponent<SpriteText>().Color.a == 0.0f)
			    {
			        continue;
			    }
			    float heightBefore = totalHeight;
			    if (obj.GetComponent<SpriteRoot>() != null)
			    {
			        totalHeight += obj.GetComponent<SpriteRoot>().height * Mathf.Abs(obj.transform.localScale.y);
			    }
			    else if (obj.GetComponent<SpriteText>() != null)
			    {
			        // Text contributes its BaseHeight as its height.
			        totalHeight += obj.GetComponent<SpriteText>().BaseHeight * Mathf.Abs(obj.transform.localScale.y);
			    }
			    if (totalHeight != heightBefore && placedCount++ > 0)
			    {
			        totalHeight += objectSpacing;
			    }
			}
			
			float yposofobj = 0f;
			int count = 0;
			for (int i = 0; i < alignObjectList.Count; i++)
			{
			    GameObject obj = alignObjectList[i];
			    if (obj.activeInHierarchy == false || obj.activeSelf == false)
			    {
			        continue;
			    }
			    if (obj.GetComponent<MeshRenderer>() != null && obj.GetComponent<MeshRenderer>().enabled == false)
			    {
			        continue;
			    }
			    if (obj.GetComponent<SpriteRoot>() != null && obj.GetComponent<SpriteRoot>().Color.a == 0.0f)
			    {
			        continue;
			    }
			    if (obj.GetComponent<SpriteText>() != null && obj.GetComponent<SpriteText>().Color.a == 0.0f)
			    {
			        continue;
			    }
			    
			    float objHeight = 0f;
			    if (obj.GetComponent<SpriteRoot>() != null)
			    {
			        objHeight = obj.GetComponent<SpriteRoot>().height * Mathf.Abs(obj.transform.localScale.y) / 2.0f;
			    }
			    else if (obj.GetComponent<SpriteText>() != null)
			    {
			        objHeight = obj.GetComponent<SpriteText>().BaseHeight * Mathf.Abs(obj.transform.localScale.y) / 2.0f;
			    }
			    
			    if (objHeight == 0f)
			    {
			        continue;
			    }
			    
			    // Same formula on y: the first listed object gets the lowest y, and later ones
			    // follow at increasing y.
			    obj.transform.localPosition = new Vector3(
			        obj.transform.localPosition.x, -totalHeight / 2.0f + yposofobj + objHeight + count * objectSpacing, obj.transform.localPosition.z
			    );
			    yposofobj = yposofobj + objHeight * 2.0f;
			    
			    count++;
			}
		}
    }
}
