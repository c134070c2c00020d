/*
 * Base for scroll-list rows: init stores the row index, activates the object and destroys any
 * child named sprite; destroy drops the parent list and container links.
 */
using UnityEngine;

public abstract class AbstractListItemContainer : UnityEngine.MonoBehaviour {
	public UIScrollList ParentList;
	public UIListItemContainer ParentContainer;

	[SerializeField] protected int idx;
	
	protected AbstractListItemContainer() {}

	public abstract void update(IListData data = null);
	
	public virtual void init(int id){
		idx = id;
		gameObject.SetActive(true);
		Transform img = transform.Find("sprite");
		if(img != null){
			GameObject.DestroyImmediate(img.gameObject);
		}
	}
	
	public virtual void destroy(){
		ParentList = null;
		ParentContainer = null;
	}
}
