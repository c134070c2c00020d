/*
 * Runs one persistent loading screen. The instance getter finds or instantiates the prefab and
 * renames it CommonLoading; Start caches child widgets and hides it; ShowLoading variants and
 * HideLoading move it into or out of view. Two LoadingObj carousels hold pages keyed by text-table
 * keys. The right-side hero panel is filled from LocalizedText keys and shown at random. The CDN
 * panel is built from its own prefab only for large downloads, is filled from TitleText keys, and
 * is paged every five seconds or by its arrow buttons. DestroyCDNLoading tears the CDN panel down
 * again.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public sealed class LoadingUI : MonoBehaviour
{
	private enum LOADING_TRANFORM_TYPE
	{
		eLoading = 0,
		cdnLoadingInfo = 2,
		rightInfo = 3
	}

	private enum LOADING_OBJ_TYPE
	{
		ecdnLoading,
		rightObj
	}

	private enum LOADING_TEXT_TYPE
	{
		eTitle,
		eTip
	}

	private sealed class LoadingInfo
	{
		public string key;

		public string tipText;

		public string titleText;

		public GameObject obj;
	}

	/// <summary>
	/// One carousel of pages. Each LoadingInfo is a child object under _iPath plus a title key and
	/// a tip key, and _infoIndex marks the page shown. The two SpriteTexts in _dicText are shared
	/// by every page.
	/// </summary>
	private sealed class LoadingObj
	{
		private string _iPath;

		private Dictionary<LOADING_TEXT_TYPE, SpriteText> _dicText = new Dictionary<LOADING_TEXT_TYPE, SpriteText>();

		private List<LoadingInfo> _listInfo = new List<LoadingInfo>();

		private int _infoIndex;

		public LoadingObj(string iPath)
		{
			_iPath = iPath;
		}

		public void InitInfo()
		{
			if (_listInfo == null)
			{
				return;
			}
			for (int i = 0; i < _listInfo.Count; i++)
			{
				if (_listInfo[i].obj != null)
				{
					_listInfo[i].obj.SetActive(false);
				}
			}
		}

		public void InitTextType(LOADING_TEXT_TYPE eType, SpriteText text)
		{
			if (!_dicText.ContainsKey(eType))
			{
				_dicText.Add(eType, text);
			}
		}

		/// <summary>
		/// Returns the existing page for key or creates one, finding its object at _iPath/key under
		/// the shared instance. For example, key "5" on the right panel resolves
		/// "LoadingUI/03_Info_Right/Img_Info_Right/5". SetLoadingInfo fills in the text keys
		/// afterwards.
		/// </summary>
		public LoadingInfo Init(string key)
		{
			for (int i = 0; i < _listInfo.Count; i++)
			{
				if (_listInfo[i].key.Equals(key))
				{
					return _listInfo[i];
				}
			}
			LoadingInfo loadingInfo = new LoadingInfo();
			loadingInfo.key = key;
			Transform transform = Util.GetChild<Transform>(instance.transform, Util.Concat(_iPath, "/", loadingInfo.key));
			loadingInfo.obj = transform.gameObject;
			_listInfo.Add(loadingInfo);
			return loadingInfo;
		}

		/// <summary>
		/// Looks the page's keys up in TitleText, the table that supplies the CDN carousel's keys.
		/// </summary>
		private void ShowOneLoading()
		{
			LoadingInfo loadingInfo = _listInfo[_infoIndex];
			_dicText[LOADING_TEXT_TYPE.eTitle].Text = TitleText.GetText(loadingInfo.titleText);
			_dicText[LOADING_TEXT_TYPE.eTip].Text = TitleText.GetText(loadingInfo.tipText);
			_listInfo[_infoIndex].obj.SetActive(true);
		}

		/// <summary>
		/// Same as ShowOneLoading but reads LocalizedText, the table the right panel's keys come
		/// from.
		/// </summary>
		private void ShowOneLuckLoading()
		{
			LoadingInfo loadingInfo = _listInfo[_infoIndex];
			_dicText[LOADING_TEXT_TYPE.eTitle].Text = LocalizedText.GetText(loadingInfo.titleText);
			_dicText[LOADING_TEXT_TYPE.eTip].Text = LocalizedText.GetText(loadingInfo.tipText);
			_listInfo[_infoIndex].obj.SetActive(true);
		}

		/// <summary>
		/// Expects at least one page, since it indexes page 0 directly.
		/// </summary>
		public void ShowLoading()
		{
			_infoIndex = 0;
			ShowOneLoading();
		}

		/// <summary>
		/// Hides the current page, then steps forward with wrap-around. With 3 pages, index 2
		/// becomes 3 and wraps to 0.
		/// </summary>
		public void ShowNextLoading()
		{
			_listInfo[_infoIndex].obj.SetActive(false);
			_infoIndex++;
			if (_infoIndex >= _listInfo.Count)
			{
				_infoIndex = 0;
			}
			ShowOneLoading();
		}

		/// <summary>
		/// Steps backward with wrap-around: index 0 goes to -1 and wraps to Count - 1.
		/// </summary>
		public void ShowPreLoading()
		{
			_listInfo[_infoIndex].obj.SetActive(false);
			_infoIndex--;
			if (_infoIndex < 0)
			{
				_infoIndex = _listInfo.Count - 1;
			}
			ShowOneLoading();
		}

		/// <summary>
		/// Random.Range with int bounds excludes the upper bound, giving 0..Count-1; the guard
		/// resets any result outside the list to 0.
		/// </summary>
		public void ShowRendomLoading()
		{
			_listInfo[_infoIndex].obj.SetActive(false);
			_infoIndex = UnityEngine.Random.Range(0, _listInfo.Count);
			if (_infoIndex >= _listInfo.Count || _infoIndex < 0)
			{
				_infoIndex = 0;
			}
			ShowOneLuckLoading();
		}
	}

	/// <summary>
	/// Only text keys that start with this prefix become loading pages or tips.
	/// </summary>
	private const string _prefix = "tm_";

	private readonly string _ezScreenPlacementPath = "LoadingUI";

	private readonly string _backgroundPath = "LoadingUI/01_Background";

	private readonly string _leftTitleTextPath = "Img_Frame_Info_Left_Top/Text_Info_Left_Top";

	private readonly string _leftImgInfoPath = "LoadingUI/LoadingCDNInfo/Img_Info_Left";

	private readonly string _letTipTextPath = "Text_Tip_2";

	private readonly string _rightInfo = "LoadingUI/03_Info_Right";

	private readonly string _rightHeroNamePath = "LoadingUI/03_Info_Right/Hero_Name/Text_HeroName";

	private readonly string _rightHeroStarPath = "LoadingUI/03_Info_Right/Hero_Name/Text_Star";

	private readonly string _rightImgInfoPath = "LoadingUI/03_Info_Right/Img_Info_Right";

	private readonly string _tipPath = "LoadingUI/04_Tip";

	private readonly string _tiptTextPath = "LoadingUI/04_Tip/Text_Tip";

	private readonly string _progressPath = "LoadingUI/05_LoadingGage/ProgressBarFrame/ProgressBar";

	private readonly string _textPercentPath = "LoadingUI/05_LoadingGage/ProgressBarFrame/Text_Percent";

	private readonly string _textPath = "Texts/title_str";

	private EZScreenPlacement _ezScreenPlacement;

	private UIProgressBar _progressBar;

	private UIProgressBar _progressBarFile;

	private Transform _tip;

	private SpriteText _tipText;

	private SpriteText _textPercent;

	private int _cdnLoadingPage;

	private Dictionary<LOADING_TRANFORM_TYPE, Transform> _dicLoadingTrans = new Dictionary<LOADING_TRANFORM_TYPE, Transform>();

	private Dictionary<LOADING_OBJ_TYPE, LoadingObj> _dicLoadingObj = new Dictionary<LOADING_OBJ_TYPE, LoadingObj>();

	private List<string> _listTip = new List<string>();

	private string _lanCode = string.Empty;

	/// <summary>
	/// Parking position. HideLoading moves the root here (x 10000), and ShowLoading moves it to x 0
	/// at the same depth of -4000.
	/// </summary>
	private Vector3 _initPos = new Vector3(10000f, 0f, -4000f);

	private static readonly string _loadingPath = "Prefabs/LoadingUI";

	/// <summary>
	/// Size threshold for ShowLoadingInCDN, compared with fileSize / 1024.
	/// </summary>
	private readonly long _cdnLoadingLimit = 10L;

	private readonly float _cdnLoadingTime = 5f;

	private readonly string _cdnLodinInfoPath = "Prefabs/LoadingCDNInfo";

	private static LoadingUI _instance;

	private StringBuilder _builder = new StringBuilder();

	/// <summary>
	/// Finds a LoadingUI already in the scene, or else instantiates the prefab from _loadingPath.
	/// The rename to CommonLoading matches the GUI name that LocalizedText reloads.
	/// </summary>
	public static LoadingUI instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = UnityEngine.Object.FindObjectOfType(typeof(LoadingUI)) as LoadingUI;
				if (_instance == null)
				{
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Game.contents.Load(_loadingPath, typeof(GameObject)));
					if (gameObject != null)
					{
						_instance = gameObject.GetComponent<LoadingUI>();
					}
				}
				_instance.gameObject.name = "CommonLoading";
			}
			return _instance;
		}
	}

	/// <summary>
	/// DontDestroyOnLoad keeps the screen across scene loads; InitLoading then caches widgets and
	/// leaves it hidden.
	/// </summary>
	private void Start()
	{
		UnityEngine.Object.DontDestroyOnLoad(this);
		InitLoading();
	}

	/// <summary>
	/// Clearing the static makes the next instance access find or build a new screen.
	/// </summary>
	private void OnDestroy()
	{
		_instance = null;
	}

	/// <summary>
	/// Clears both maps first because the steps below Add entries, which would throw on keys
	/// already present. The right carousel's title text is the star label and its tip text is the
	/// hero-name label, which matches SetLoadingInfo storing "star" keys as titles and "name" keys
	/// as tips.
	/// </summary>
	private void InitLoading()
	{
		_dicLoadingObj.Clear();
		_dicLoadingTrans.Clear();
		if (_ezScreenPlacement == null)
		{
			_ezScreenPlacement = Util.GetChild<EZScreenPlacement>(base.gameObject, _ezScreenPlacementPath);
		}
		if (_progressBar == null)
		{
			_progressBar = Util.GetChild<UIProgressBar>(base.gameObject, _progressPath);
		}
		if (_textPercent == null)
		{
			_textPercent = Util.GetChild<SpriteText>(base.gameObject, _textPercentPath);
		}
		_dicLoadingTrans.Add(LOADING_TRANFORM_TYPE.eLoading, Util.GetChild<Transform>(base.gameObject, _backgroundPath));
		_dicLoadingTrans.Add(LOADING_TRANFORM_TYPE.rightInfo, Util.GetChild<Transform>(base.gameObject, _rightInfo));
		LoadingObj loadingObj = new LoadingObj(_rightImgInfoPath);
		SpriteText spriteText = Util.GetChild<SpriteText>(base.transform, _rightHeroStarPath);
		SpriteText spriteText2 = Util.GetChild<SpriteText>(base.transform, _rightHeroNamePath);
		loadingObj.InitTextType(LOADING_TEXT_TYPE.eTitle, spriteText);
		loadingObj.InitTextType(LOADING_TEXT_TYPE.eTip, spriteText2);
		_dicLoadingObj.Add(LOADING_OBJ_TYPE.rightObj, loadingObj);
		_tip = Util.GetChild<Transform>(base.transform, _tipPath);
		_tip.gameObject.SetActive(true);
		_tipText = Util.GetChild<SpriteText>(base.transform, _tiptTextPath);
		// Starts hidden: parked at _initPos with screen placement off.
		HideLoading();
		// Gives the right info panel a 3000 x 3000 BoxCollider and a UIButton when it lacks them;
		// components already there are left as they are.
		Transform transform = Util.GetChild<Transform>(base.transform, _rightInfo);
		if (transform != null)
		{
			BoxCollider boxCollider = transform.GetComponent<BoxCollider>();
			if (boxCollider == null)
			{
				boxCollider = transform.gameObject.AddComponent<BoxCollider>();
				boxCollider.size = new Vector3(3000f, 3000f);
			}
			UIButton uIButton = transform.GetComponent<UIButton>();
			if (uIButton == null)
			{
				uIButton = transform.gameObject.AddComponent<UIButton>();
			}
		}
	}

	/// <summary>
	/// Builds the CDN panel from its own prefab. It is parented under the LoadingUI child and named
	/// LoadingCDNInfo so that _leftImgInfoPath resolves from the root for page lookups. It Adds the
	/// cdnLoadingInfo and ecdnLoading keys, so DestroyCDNLoading must have run since any earlier
	/// build.
	/// </summary>
	private void InitCndLoading()
	{
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Game.contents.Load(_cdnLodinInfoPath, typeof(GameObject)));
		Transform transform = Util.GetChild<Transform>(base.transform, "LoadingUI");
		gameObject.name = "LoadingCDNInfo";
		gameObject.transform.parent = transform;
		gameObject.transform.localPosition = new Vector3(0f, 80f, -5f);
		_dicLoadingTrans.Add(LOADING_TRANFORM_TYPE.cdnLoadingInfo, gameObject.transform);
		LoadingObj loadingObj = new LoadingObj(_leftImgInfoPath);
		SpriteText spriteText = Util.GetChild<SpriteText>(gameObject.transform, _leftTitleTextPath);
		SpriteText spriteText2 = Util.GetChild<SpriteText>(gameObject.transform, _letTipTextPath);
		loadingObj.InitTextType(LOADING_TEXT_TYPE.eTitle, spriteText);
		loadingObj.InitTextType(LOADING_TEXT_TYPE.eTip, spriteText2);
		_dicLoadingObj.Add(LOADING_OBJ_TYPE.ecdnLoading, loadingObj);
		// The arrow buttons change pages by hand; their handlers also restart the automatic timer.
		UIButton uIButton = Util.GetChild<UIButton>(gameObject.transform, "EZScreenPlaceLeft/LeftButton");
		uIButton.SetInputDelegate(OnDecreaseLoadingPage);
		UIButton uIButton2 = Util.GetChild<UIButton>(gameObject.transform, "EZScreenPlaceRight/RightButton");
		uIButton2.SetInputDelegate(OnIncreaseLoadingPage);
		_progressBarFile = Util.GetChild<UIProgressBar>(gameObject.transform, "05_LoadingGageFile/ProgressBarFrame/ProgressBar");
		// Pages are filled last, after the ecdnLoading carousel exists, because "T" and "B" keys
		// are routed to it.
		InitCdnTipLoadInfo();
	}

	/// <summary>
	/// Registers every TitleText key; SetLoadingInfo ignores keys without the prefix.
	/// </summary>
	private void InitCdnTipLoadInfo()
	{
		string[] kEYList = TitleText.instance.GetKEYList();
		foreach (string textKey in kEYList)
		{
			SetLoadingInfo(textKey);
		}
	}

	/// <summary>
	/// LocalizedText.Load calls this after installing its table. Each call appends any LoadingTip
	/// keys to _listTip.
	/// </summary>
	public void InitLoadingTipLoadInfo()
	{
		string[] kEYList = LocalizedText.instance.GetKEYList();
		foreach (string textKey in kEYList)
		{
			SetLoadingInfo(textKey);
		}
	}

	/// <summary>
	/// Splits the key on underscores: part 1 names the page and part 2 picks the carousel and
	/// field. For example, "tm_5_star" gives ["tm","5","star"] and sets the title key of
	/// right-panel page "5". "tm_3_T" sets the title of CDN page "3". "tm_LoadingTip_1" matches no
	/// field and is kept as a tip. The T and B cases need the CDN carousel that InitCndLoading
	/// builds.
	/// </summary>
	private void SetLoadingInfo(string textKey)
	{
		if (!textKey.StartsWith(_prefix))
		{
			return;
		}
		string[] array = textKey.Split('_');
		if (array[2].Equals("star"))
		{
			LoadingInfo loadingInfo = _dicLoadingObj[LOADING_OBJ_TYPE.rightObj].Init(array[1]);
			loadingInfo.titleText = textKey;
		}
		else if (array[2].Equals("name"))
		{
			LoadingInfo loadingInfo2 = _dicLoadingObj[LOADING_OBJ_TYPE.rightObj].Init(array[1]);
			loadingInfo2.tipText = textKey;
		}
		else if (array[2].Equals("T"))
		{
			LoadingInfo loadingInfo3 = _dicLoadingObj[LOADING_OBJ_TYPE.ecdnLoading].Init(array[1]);
			loadingInfo3.titleText = textKey;
		}
		else if (array[2].Equals("B"))
		{
			LoadingInfo loadingInfo4 = _dicLoadingObj[LOADING_OBJ_TYPE.ecdnLoading].Init(array[1]);
			loadingInfo4.tipText = textKey;
		}
		else if (array[1].Equals("LoadingTip"))
		{
			_listTip.Add(textKey);
		}
	}

	/// <summary>
	/// Skips missing keys and destroyed transforms, so callers can toggle the CDN panel whether or
	/// not it exists.
	/// </summary>
	private void ActiveLoadTrans(LOADING_TRANFORM_TYPE type, bool active)
	{
		Transform trans;
		if (_dicLoadingTrans.TryGetValue(type, out trans) && trans != null)
		{
			trans.gameObject.SetActive(active);
		}
	}

	/// <summary>
	/// Hides the background and right panel, deactivates every right-panel page and removes the CDN
	/// panel, leaving only the progress bar and tip.
	/// </summary>
	private void AllHideLoadingImg()
	{
		ActiveLoadTrans(LOADING_TRANFORM_TYPE.eLoading, false);
		ActiveLoadTrans(LOADING_TRANFORM_TYPE.rightInfo, false);
		if (_dicLoadingObj.ContainsKey(LOADING_OBJ_TYPE.rightObj))
		{
			_dicLoadingObj[LOADING_OBJ_TYPE.rightObj].InitInfo();
		}
		DestroyCDNLoading();
	}

	/// <summary>
	/// Rounds to two decimals by scaling by 100, rounding, then scaling back. 0.4567 becomes 46,
	/// then 0.46, so the bar gets 0.46 and the text shows 46%. Math.Round sends midpoints to the
	/// even neighbour, so 0.125 shows 12%.
	/// </summary>
	public void SetProgrss(float value, float fileValue = 0f)
	{
		float num = 100f;
		value *= num;
		value = (float)Math.Round(value);
		value /= num;
		if (_textPercent != null)
		{
			_builder.Length = 0;
			_builder.Append((value * num).ToString()).Append("%");
			_textPercent.Text = _builder.ToString();
		}
		if (_progressBar != null)
		{
			_progressBar.Value = value;
		}
		// The file bar exists only while the CDN panel is built; DestroyCDNLoading sets it back to
		// null.
		if (_dicLoadingObj.ContainsKey(LOADING_OBJ_TYPE.rightObj) && _progressBarFile != null)
		{
			fileValue *= num;
			fileValue = (float)Math.Round(fileValue);
			fileValue /= num;
			_progressBarFile.Value = fileValue;
		}
	}

	/// <summary>
	/// Moves the root from the parked x 10000 to the origin at the same z, re-enables screen
	/// placement and resets progress to zero.
	/// </summary>
	private void ShowLoading()
	{
		base.transform.position = Vector3.zero + Vector3.forward * _initPos.z;
		if (_ezScreenPlacement == null)
		{
			_ezScreenPlacement = Util.GetChild<EZScreenPlacement>(base.gameObject, _ezScreenPlacementPath);
		}
		_ezScreenPlacement.enabled = true;
		ActiveLoadTrans(LOADING_TRANFORM_TYPE.eLoading, true);
		ActiveLoadTrans(LOADING_TRANFORM_TYPE.rightInfo, true);
		SetProgrss(0f, 0f);
	}

	public void SetLoadingTip(string text)
	{
		_tipText.gameObject.SetActive(true);
		_tipText.Text = text;
	}

	/// <summary>
	/// ShowLoading turns the background and right panel on and AllHideLoadingImg turns them off
	/// again, so only progress and tip stay visible.
	/// </summary>
	public void ShowLoadingProgress()
	{
		ShowLoading();
		AllHideLoadingImg();
	}

	/// <summary>
	/// Small downloads get the plain progress screen with a TitleText comment. For example,
	/// fileSize 9000 gives 8, which is under the limit of 10. Larger ones build the CDN panel, show
	/// its first page and start paging every _cdnLoadingTime seconds with no initial delay.
	/// </summary>
	public void ShowLoadingInCDN(long fileSize)
	{
		ShowLoading();
		ActiveLoadTrans(LOADING_TRANFORM_TYPE.rightInfo, false);
		long num = fileSize / 1024;
		if (num < _cdnLoadingLimit)
		{
			ShowLoadingProgress();
			_tipText.gameObject.SetActive(true);
			_tipText.Text = TitleText.GetText("msg_CDN_comment");
			return;
		}
		InitCndLoading();
		ActiveLoadTrans(LOADING_TRANFORM_TYPE.cdnLoadingInfo, true);
		_dicLoadingObj[LOADING_OBJ_TYPE.ecdnLoading].ShowLoading();
		base.InvokeRepeating("ShowCdnLoading", 0f, _cdnLoadingTime);
		_tipText.gameObject.SetActive(false);
	}

	/// <summary>
	/// Only taps count. CancelInvoke stops all invokes on this component, and the restart waits a
	/// full interval, so the chosen page stays up for five seconds.
	/// </summary>
	private void OnIncreaseLoadingPage(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			_dicLoadingObj[LOADING_OBJ_TYPE.ecdnLoading].ShowNextLoading();
			CancelInvoke();
			base.InvokeRepeating("ShowCdnLoading", _cdnLoadingTime, _cdnLoadingTime);
		}
	}

	/// <summary>
	/// Mirror of OnIncreaseLoadingPage that steps back one page.
	/// </summary>
	private void OnDecreaseLoadingPage(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			_dicLoadingObj[LOADING_OBJ_TYPE.ecdnLoading].ShowPreLoading();
			CancelInvoke();
			base.InvokeRepeating("ShowCdnLoading", _cdnLoadingTime, _cdnLoadingTime);
		}
	}

	/// <summary>
	/// Invoked by name through InvokeRepeating, so the strings passed there must match this
	/// method's name.
	/// </summary>
	private void ShowCdnLoading()
	{
		_dicLoadingObj[LOADING_OBJ_TYPE.ecdnLoading].ShowNextLoading();
	}

	/// <summary>
	/// Shows a random right-panel page and a random tip from _listTip, both read from
	/// LocalizedText, so InitLoadingTipLoadInfo must have filled them first.
	/// </summary>
	public void ShowLoadingTip()
	{
		ShowLoading();
		_dicLoadingObj[LOADING_OBJ_TYPE.rightObj].ShowRendomLoading();
		int index = UnityEngine.Random.Range(0, _listTip.Count);
		if (index < 0 || index >= _listTip.Count)
		{
			index = 0;
		}
		_tipText.gameObject.SetActive(true);
		_tipText.Text = LocalizedText.GetText(_listTip[index]);
	}

	/// <summary>
	/// Cancels paging, parks the root at _initPos, disables placement, resets its local position
	/// and then removes any CDN panel.
	/// </summary>
	public void HideLoading()
	{
		CancelInvoke();
		if (_ezScreenPlacement == null)
		{
			_ezScreenPlacement = Util.GetChild<EZScreenPlacement>(base.gameObject, _ezScreenPlacementPath);
		}
		_ezScreenPlacement.enabled = false;
		base.transform.position = _initPos;
		_ezScreenPlacement.transform.localPosition = Vector3.zero;
		DestroyCDNLoading();
	}

	/// <summary>
	/// Does nothing beyond CancelInvoke when there is no CDN panel. DestroyImmediate removes the
	/// object at once rather than at frame end, so a following InitCndLoading can add a new one.
	/// </summary>
	public void DestroyCDNLoading()
	{
		CancelInvoke();
		if (_dicLoadingObj.ContainsKey(LOADING_OBJ_TYPE.ecdnLoading))
		{
			_dicLoadingObj.Remove(LOADING_OBJ_TYPE.ecdnLoading);
		}
		if (_dicLoadingTrans.ContainsKey(LOADING_TRANFORM_TYPE.cdnLoadingInfo))
		{
			UnityEngine.Object.DestroyImmediate(_dicLoadingTrans[LOADING_TRANFORM_TYPE.cdnLoadingInfo].gameObject);
			_dicLoadingTrans.Remove(LOADING_TRANFORM_TYPE.cdnLoadingInfo);
		}
		_progressBarFile = null;
	}
}
