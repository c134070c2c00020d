/*
 * Plays a one-shot cost animation. The object is moved under a given parent and takes the parent's
 * layer for its sprite and text children. It shows the icon for the energy type and the cost
 * amount, then plays "CostEnergyAni" and destroys itself once that clip stops playing.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public sealed class CostEnergy : MonoBehaviour {

	public enum ENERGY_TYPE {
		ENERGY = 0,
		BATTLE_POINT,
		EF_POINT,
		JF_POINT,
		WORLD_BOSS_COUNT,
		GAOL
	};

	/// <summary>
	/// The sign of cost is dropped, so -5 and 5 both show 5. An optional callback is handed to the
	/// AniEvent component.
	/// </summary>
	public void PlayAnimation (Transform parentTrans, ENERGY_TYPE type, int cost, Action callback = null) {

		transform.parent = parentTrans;
		transform.localPosition = new Vector3(0, 0, -5);

		// Inactive children are included, so icons turned on below share the parent's layer.
		foreach (SpriteRoot s in transform.GetComponentsInChildren<SpriteRoot>(true)) s.gameObject.layer = parentTrans.gameObject.layer;
		foreach (SpriteText s in transform.GetComponentsInChildren<SpriteText>(true)) s.gameObject.layer = parentTrans.gameObject.layer;

		GameObject iconObj = null;
		// Only four of the six types have a case; for WORLD_BOSS_COUNT and GAOL no icon is
		// activated.
		switch (type) {
			case ENERGY_TYPE.ENERGY: 		iconObj = transform.Find("Icon/Energy").gameObject; 				break;
			case ENERGY_TYPE.BATTLE_POINT:	iconObj = transform.Find("Icon/BattlePoint").gameObject; 		break;
			case ENERGY_TYPE.EF_POINT:		iconObj = transform.Find("Icon/Icon_EFpoint").gameObject; 		break;
			case ENERGY_TYPE.JF_POINT:		iconObj = transform.Find("Icon/Icon_JFpoint").gameObject; 		break;
		}
		if (iconObj != null) iconObj.SetActive(true);

		SpriteText costText = transform.Find("CostText").GetComponent<SpriteText>();
		costText.Text = TWGoodsTypeInstance.GetTextItemAmount(TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.NUMBER, Mathf.Abs(cost), 0, 0);
		
		if (callback != null){
			AniEvent ae = GetComponent<AniEvent>();
			ae.SetRoutine(callback, 1, null);
		}
		
		animation.wrapMode = WrapMode.Once;
		bool tf = animation.Play("CostEnergyAni");
	
		StartCoroutine( FinishRoutine() );

	}
	
	/// <summary>
	/// Polls every 0.03 seconds; when the clip is no longer playing, the object and this coroutine
	/// with it are destroyed.
	/// </summary>
	IEnumerator FinishRoutine () {

		while ( animation.IsPlaying("CostEnergyAni") ) {
			yield return new WaitForSeconds(0.03f);
		}

		Destroy(gameObject);
	
	}
	
}
