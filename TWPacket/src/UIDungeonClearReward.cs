/*
 * Shows a popup with the rewards for clearing a dungeon, one frame per reward, and reuses frames
 * and icons across openings. Init caches the animation and the stretchable frame, hides the object
 * and parks it under the given parent. ActiveIcon must run before GetItemSprite and AddIconPool,
 * because it locates the icon pool they use; it also creates frames as needed and lays them out.
 * Each IconFrame takes a reward icon through AddReward and tints it by completion. OnClose hands
 * the icons back to the pool, hides the frames and restores the popup's parent, position and
 * scale.
 */
using UnityEngine;
using System;
using GarsaTo;
using System.Collections.Generic;

// ダンジョンクリア時の報酬を表示するアイコンのまとめ
// 主にUIWorldMapStageIconで使っている
public sealed class UIDungeonClearReward : MonoBehaviour
{
	/// <summary>
	/// Wraps one instantiated frame and caches its text, check mark and frame sprite so it can be
	/// refilled on each opening.
	/// </summary>
	private sealed class IconFrame
	{
		public Transform icon;
		public Transform rewardIcon;// 背景枠の初期化のために付属しているアイコンを記録する
		// 背景と名前は行き来するので使いまわしが楽なのでコンポーネントもちしておく
		private SpriteText name;
		private Transform check;
		private PackedSprite framePackedSP;
		private MeshRenderer meshrender;
		
		private Color initFrameColor = new Color (1.0f, 1.0f, 1.0f, 0.75f);
		private Color completedFrameColor = new Color (1.0f, 1.0f, 1.0f, 0.5f);
		private Color initColor = new Color (0.137f, 0.137f, 0.137f, 1.0f);
		private Color completedColor = new Color (0.137f, 0.137f, 0.137f, 0.7f);

		
		public IconFrame(Transform iconTrans)
		{
			icon = iconTrans;
			name 			= icon.Find("Text").GetComponent<SpriteText>();
			check 		= icon.Find("Check");
			framePackedSP = icon.GetComponent<PackedSprite>();
			meshrender = icon.Find("Text").GetComponent<MeshRenderer>();
			// The check mark starts hidden; AddReward shows it only for completed rewards.
			check.gameObject.SetActive(false);
		}
		
		// 背景枠にアイテムを入れる
		public void AddReward(Transform rewardIconParam, string name, bool complete)
		{
			// A null icon leaves the frame's text, check and colours as they were.
			if(rewardIconParam == null)
			{
				return;
			}
			rewardIconParam.gameObject.SetActive(true);
			this.name.Text = name;
			// 親子の関係にしておく
			rewardIcon = rewardIconParam;
			rewardIcon.transform.parent = icon;
			// Centres the icon on the frame, one unit toward negative z.
			rewardIcon.localPosition = new Vector3(0.0f,0.0f,-1.0f);
			
			check.gameObject.SetActive(complete);
			
			// Without a PackedSprite on the frame, only the text, parenting and check are updated.
			if(framePackedSP != null)
			{
				// クリア済みの報酬はグレーアウトする。それ以外は色付き
				if(complete == true)
				{
					// Completed: name alpha 0.7, frame and reward sprite white at alpha 0.5.
					// Otherwise: name alpha 1, frame alpha 0.75, reward sprite opaque white.
					this.name.SetColor(completedColor);
					this.name.SetOutLineColorA(completedColor.a);
					framePackedSP.SetColor(completedFrameColor);
					PackedSprite ps = rewardIconParam.GetComponent<PackedSprite>();
					if(ps != null)
					{
						ps.SetColor(completedFrameColor);
					}
					else if(ps == null)
					{
						// An icon without a PackedSprite is expected to carry a Sprite on a child
						// named Sprite.
						Sprite sp = rewardIconParam.transform.Find("Sprite").GetComponent<Sprite>();
						if(sp != null)
						{
							sp.SetColor(completedFrameColor);
						}
					}
					
					SpriteText[] text = rewardIconParam.GetComponentsInChildren<SpriteText>();
					if(text != null)
					{
						for(int i = 0; i < text.Length; i++)
						{
							Color tcol = text[i].Color;
							tcol.a = initFrameColor.a;
							text[i].SetColor(tcol);
						}
					}
				}
				else
				{
					this.name.SetColor(initColor);
					this.name.SetOutLineColorA(initColor.a);
					framePackedSP.SetColor(initFrameColor);
					PackedSprite ps = rewardIconParam.GetComponent<PackedSprite>();
					if(ps != null)
					{
						ps.SetColor(Color.white);
					}
					else if(ps == null)
					{
						Sprite sp = rewardIconParam.transform.Find("Sprite").GetComponent<Sprite>();
						if(sp != null)
						{
							sp.SetColor(Color.white);
						}
					}
					
					SpriteText[] text = rewardIconParam.GetComponentsInChildren<SpriteText>();
					if(text != null)
					{
						for(int i = 0; i < text.Length; i++)
						{
							Color tcol = text[i].Color;
							tcol.a = completedColor.a;
							text[i].SetColor(tcol);
						}
					}
				}
			}
		}
	}

	private Animation _anim;			// WorldMapUIPopupState.objのアニメーション
	private Transform _iconPool;	// 消したアイコンを入れておく
	private readonly string _openAni = "DungeonClearRewardPreview_Open";
	private List<IconFrame> iconFrameList = new List<IconFrame>(); // 背景枠のリスト
	private Transform _completeTrans;
	private PackedSprite _popupFrame;	// 本文の背景フレーム(長さは可変）
	private Vector2 frameSize = new Vector2(300.0f,206.0f);
	private int addFrameWidth = 200;
	private GameObject iconFrameOrigin;
	private Vector2 rewardPosition = new Vector2(250,12);	// IconFrame同士の間隔
	private const float _jewelIconSize = 0.8f;
	private const int iconFrameMaxCnt = 5;	// 背景枠の数を呼ばれるたびに作らないために確保する数
	
	private Transform initParent;
	/// <summary>
	/// World position the popup returns to whenever it is set up or closed.
	/// </summary>
	private Vector3 initPos = new Vector3(0,1500,0);
	public int openedDugeonId = -1;	// オープンされているダンジョンIDを覚えておく

	// 使う回数リソースを先に読んでおく
	public void Init(Transform parent)
	{
		_anim = transform.Find("DungeonClearRewardPreview").GetComponent<Animation>();

		iconFrameList.Clear();
		// 背景を伸縮させるためUI.OBJで対応するしかない
		_popupFrame = transform.Find("DungeonClearRewardPreview/PopupFrame/Frame").GetComponent<PackedSprite>();
		// 枠を上に表示したいためパッキング解除しておく
		_popupFrame.CancelPack();
		gameObject.SetActive(false);
		initParent = parent;
		transform.parent = initParent;
		transform.position = initPos;
	}
	
	private void ActiveIcon(int cnt)
	{
		// Hides every frame first, so frames beyond cnt stay inactive; the list grows as needed
		// and never shrinks.
		for(int i = 0; i < iconFrameList.Count; i++)
		{
			iconFrameList[i].icon.gameObject.SetActive(false);
		}
		
		if(iconFrameList.Count < cnt)
		{
			if(iconFrameOrigin == null)
			{
				// Loads the prefab once and keeps it for later calls.
				iconFrameOrigin = (GameObject)Game.contents.Load("Prefabs/DungeonRewardIconFrame", typeof(GameObject));
			}

			for(int i = 0, val = cnt - iconFrameList.Count; i < val ; i++)
			{
				GameObject reward = UnityEngine.Object.Instantiate(iconFrameOrigin) as GameObject;
				reward.name = "DungeonRewardIconFrame";
				reward.transform.parent = transform.Find("DungeonClearRewardPreview/RewardIcon");
				IconFrame iconFrame = new IconFrame(reward.transform);
				iconFrameList.Add(iconFrame);
			}
		}
		
		// offset equals -(cnt-1)*x/2, which centres the row. With cnt 3 and x 250 it is -250,
		// giving positions -250, 0 and 250 at y 12.
		float offset = (rewardPosition.x / 2) - (rewardPosition.x * cnt / 2);
		for(int i = 0; i < cnt; i++)
		{
			iconFrameList[i].icon.gameObject.SetActive(true);
			
			Vector3 pos = new Vector3(0, rewardPosition.y, 0);
			pos.x = offset + (rewardPosition.x * i);
			iconFrameList[i].icon.localPosition = pos;
		}
		
		if(_iconPool == null)
		{
			// Resolves to the first child of that name under RewardIcon, looked up once and kept.
			_iconPool = transform.Find("DungeonClearRewardPreview/RewardIcon/DungeonRewardIconFrame");
		}
	}
	
	// フレームに入れるアイコンを一回消した中から探す
	private Transform GetItemSprite(TWGoodsType.Type rewardType, int rscId)
	{
		// Keys the pool by type name plus resource id, for example JEWELRY_FRAGMENT and 12 give
		// JEWELRY_FRAGMENT12. Find checks only the pool's direct children.
		string name = rewardType.ToString() + rscId.ToString();
		Transform trans = _iconPool.Find( name );
		if(trans != null)
		{
			return trans;
		}
		
		GameObject obj = null;
		// A new icon is not parented to the pool here; it joins the pool only through AddIconPool
		// or OnClose.
		obj = TWGoodsTypeInstance.CreateGoodsIcon(rewardType, TWGoodsTypeInstance.ITEM_UISIZE_TYPE.ITEM_SIZE_SMALL, rscId);
		
		if (rewardType == TWGoodsType.Type.JEWELRY_FRAGMENT)
		{
			// 魔宝石はサイズが一定ではなく大きいので小さくする
			obj.transform.localScale = Vector3.one * _jewelIconSize;
		}
		if(obj != null)
		{
			obj.name = name;
			return obj.transform;
		}
		return null;
	}
	
	private void AddIconPool(Transform icon)
	{
		icon.transform.parent = _iconPool;
		icon.gameObject.SetActive(false);
	}

	//閉じるボタン -------------------
	public void OnClose()
	{
		for ( int i = 0; i < iconFrameList.Count; i++ )
		{
			if(iconFrameList[i].rewardIcon != null)
			{
				// 元の位置に戻し、非アクティブにする
				iconFrameList[i].rewardIcon.parent = _iconPool;
				iconFrameList[i].rewardIcon.gameObject.SetActive( false );
				// Clearing the reference keeps a later close from moving an icon that now belongs
				// to another frame.
				iconFrameList[i].rewardIcon = null;
			}
			iconFrameList[i].icon.gameObject.SetActive( false );
		}
		_anim.Stop ();
		gameObject.SetActive(false);
		
		// Undoes any placement made while the popup was shown.
		transform.parent =  initParent;
		transform.position = initPos;
		transform.localScale = Vector3.one;
	}
}
