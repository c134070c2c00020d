/// <summary>
/// Runs one battle slot's HUD. In Awake it caches the components it needs from inspector-assigned
/// objects, throws a UnityException when an assigned object lacks one, and records the stat gauges'
/// draw layers. Floating effect texts wait in staging queues sorted by timing and move to a play
/// queue when their timing is released. A self-rescheduling Invoke chain then shows them one at a
/// time on idle objects from a child pool. ChangeDrawLayer lifts the stat gauges' layers by a
/// per-index offset over the bases SetDrawLayer saved, SkillCastHide toggles the skill-cast board,
/// and the properties expose the cached transforms and components.
/// </summary>
public sealed class BSUIInfo : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// One queued floating text: the string to show and the animation kind handed to
	/// BattleBundle.SetupOfFounder when it plays.
	/// </summary>
	public struct EffectFontInfo
	{
		public string actionFontName;

		public GarsaTo.Pattern.ACTION_FONT_ANIM actionFontAnimType;
	}

	private const string skilllEmpty = "";

	public UnityEngine.GameObject skillCastTalkBoard;

	public UnityEngine.GameObject skillCastTalkText;

	public UnityEngine.GameObject skillIconEffect;

	public UnityEngine.GameObject effectFont;

	public UnityEngine.GameObject damageFont;

	public UnityEngine.GameObject buffIconCenterObjct;

	public UnityEngine.GameObject buffIconPoolObjct;

	public UnityEngine.GameObject skillCastObjct;

	/// <summary>
	/// Battle slot of this HUD; GetEffectFontPos raises effect texts for slots 3 to 5 by
	/// effectFontYPos and lowers them by the same amount for every other value.
	/// </summary>
	public int slotIndex;

	public float effectFontYPos;

	public float initFontYPos;

	public float initFontYPosBoss;

	private TWBattleDamage battleDamage;

	private UnityEngine.Transform buffIconCenter;

	private UnityEngine.Transform buffIconPool;

	private SpriteRoot skillCastSpriteRoot;

	private SpriteText skillCastText;

	private UnityEngine.ParticleSystem skillCastEffect;

	private UnityEngine.ParticleSystem skillIconPS;

	private UnityEngine.Transform skillIconTransform;

	/// <summary>
	/// Parent of buffIconCenterObjct, set in Awake and exposed as BUFF_ICON_TRANS.
	/// </summary>
	private UnityEngine.Transform buffIconTransform;

	/// <summary>
	/// Parent of skillCastObjct, set in Awake only when skillCastTalkBoard is assigned.
	/// </summary>
	private UnityEngine.Transform skillCastTransform;

	private UnityEngine.Transform statUITransform;

	private UnityEngine.Transform counter;

	private float _effectFontFixedYPos;

	/// <summary>
	/// Staging queue for INSTANT_FONT texts; AddEffectFont moves them to the play queue at once.
	/// </summary>
	private System.Collections.Generic.Queue<BSUIInfo.EffectFontInfo> effect_fontList_Instance;

	/// <summary>
	/// DAMAGE_FONT texts wait here until SetPlayEffectFont(DAMAGE_FONT) or SetPlayEffectFontAll
	/// releases them.
	/// </summary>
	private System.Collections.Generic.Queue<BSUIInfo.EffectFontInfo> effect_fontList_Damage;

	/// <summary>
	/// Takes every timing other than INSTANT_FONT and DAMAGE_FONT, and is released by
	/// SetPlayEffectFont(TURN) or SetPlayEffectFontAll.
	/// </summary>
	private System.Collections.Generic.Queue<BSUIInfo.EffectFontInfo> effect_fontList_Turn;

	/// <summary>
	/// Texts ready to show, in release order; each PlayEffectFont step dequeues one.
	/// </summary>
	private System.Collections.Generic.Queue<BSUIInfo.EffectFontInfo> effect_fontList_Play;

	/// <summary>
	/// Height offset per pool position, subtracted from 30 in PlayEffectFont so later positions sit
	/// lower: position 0 at 30, position 1 at 0, position 5 at -30, before the slot-side shift. It
	/// has six entries, one for each pool position 0 to 5.
	/// </summary>
	private int[] ftPos = new int[]
	{
		0,
		30,
		45,
		50,
		55,
		60
	};

	/// <summary>
	/// Children of effectFont, filled in Awake. It stays null when effectFont is unassigned, and
	/// then the adding, playing and stopping methods return at once.
	/// </summary>
	private UnityEngine.GameObject[] effectFontPool;

	/// <summary>
	/// Stat UI sprites by name, each paired in drawLayerDic with the layer it had when SetDrawLayer
	/// last ran; ChangeDrawLayer adds its offset to these saved bases, so repeated calls replace
	/// the offset instead of stacking it.
	/// </summary>
	private System.Collections.Generic.Dictionary<string, SpriteRoot> spriteRootDic = new System.Collections.Generic.Dictionary<string, SpriteRoot>();

	/// <summary>
	/// The "Attribute" entry has no sprite in spriteRootDic: it keeps the layer of
	/// AttrLevel/Attribute/01, which serves as the base for every sprite under AttrLevel/Attribute.
	/// </summary>
	private System.Collections.Generic.Dictionary<string, int> drawLayerDic = new System.Collections.Generic.Dictionary<string, int>();

	private void Awake()
	{
		// Each optional reference is resolved only when assigned; if an assigned object lacks its
		// expected component, Awake stops with a UnityException.
		if (this.skillCastTalkText != null)
		{
			this.skillCastText = this.skillCastTalkText.GetComponent<SpriteText>();
			if (this.skillCastText == null)
			{
				throw new UnityEngine.UnityException();
			}
		}
		if (this.skillCastTalkBoard != null)
		{
			this.skillCastSpriteRoot = this.skillCastTalkBoard.GetComponent<SpriteRoot>();
			if (this.skillCastSpriteRoot == null)
			{
				throw new UnityEngine.UnityException();
			}
			// skillCastObjct is read only when skillCastTalkBoard is assigned, so the two must be
			// set together.
			this.skillCastEffect = this.skillCastObjct.GetComponentInChildren<UnityEngine.ParticleSystem>();
			if (this.skillCastEffect == null)
			{
				throw new UnityEngine.UnityException();
			}
		}
		if (this.damageFont != null)
		{
			this.battleDamage = this.damageFont.GetComponent<TWBattleDamage>();
			if (this.battleDamage == null)
			{
				throw new UnityEngine.UnityException();
			}
		}
		if (this.skillIconEffect != null)
		{
			this.skillIconTransform = this.skillIconEffect.transform;
			this.skillIconPS = this.skillIconEffect.GetComponentInChildren<UnityEngine.ParticleSystem>();
			if (this.skillIconPS == null)
			{
				throw new UnityEngine.UnityException();
			}
		}
		if (this.buffIconCenterObjct != null)
		{
			this.buffIconCenter = this.buffIconCenterObjct.transform;
		}
		if (this.buffIconPoolObjct != null)
		{
			this.buffIconPool = this.buffIconPoolObjct.transform;
		}
		// The queues are created here, so the effect-font methods rely on Awake having run.
		if (this.effect_fontList_Play == null)
		{
			this.effect_fontList_Play = new System.Collections.Generic.Queue<BSUIInfo.EffectFontInfo>();
		}
		if (this.effect_fontList_Instance == null)
		{
			this.effect_fontList_Instance = new System.Collections.Generic.Queue<BSUIInfo.EffectFontInfo>();
		}
		if (this.effect_fontList_Damage == null)
		{
			this.effect_fontList_Damage = new System.Collections.Generic.Queue<BSUIInfo.EffectFontInfo>();
		}
		if (this.effect_fontList_Turn == null)
		{
			this.effect_fontList_Turn = new System.Collections.Generic.Queue<BSUIInfo.EffectFontInfo>();
		}
		// Each direct child becomes a pool entry, and the SpriteText on its "FontText" child is
		// blanked so no stale string shows before first use.
		if (this.effectFont != null)
		{
			int childCount = this.effectFont.transform.childCount;
			this.effectFontPool = new UnityEngine.GameObject[childCount];
			for (int i = 0; i < childCount; i++)
			{
				this.effectFontPool[i] = this.effectFont.transform.GetChild(i).gameObject;
				SpriteText spriteText = Util.GetChild<SpriteText>(this.effectFontPool[i].transform, "FontText");
				spriteText.Text = string.Empty;
			}
		}
		if (this.buffIconCenterObjct != null)
		{
			this.buffIconTransform = this.buffIconCenterObjct.transform.parent;
		}
		if (this.skillCastTalkBoard != null)
		{
			this.skillCastTransform = this.skillCastObjct.transform.parent;
		}
		// Found before SetDrawLayer, which reads the gauges under Stat_UI; Transform.Find yields
		// null when the child is absent.
		this.statUITransform = base.transform.Find("Stat_UI");
		this.counter = base.transform.Find("Counter");
		this.SetDrawLayer();
	}

	/// <summary>
	/// Shows or hides the skill-cast board and its text together, playing or stopping the board's
	/// animation and particle effect to match. The text is replaced on every call, so hiding with
	/// the default clears it. Needs skillCastTalkBoard and skillCastTalkText assigned, since the
	/// cached components come from them.
	/// </summary>
	public UnityEngine.GameObject SkillCastHide(bool bHide, string text = "")
	{
		this.skillCastSpriteRoot.Hide(bHide);
		this.skillCastText.Hide(bHide);
		this.skillCastText.Text = text;
		if (bHide)
		{
			this.skillCastTalkBoard.animation.Stop();
			this.skillCastEffect.Stop();
		}
		else
		{
			bool flag = this.skillCastTalkBoard.animation.Play();
			this.skillCastEffect.Play();
		}
		return this.skillCastTalkBoard;
	}

	public UnityEngine.Transform BUFF_ICON_TRANS
	{
		get
		{
			return this.buffIconTransform;
		}
	}

	public UnityEngine.Transform SKILL_CAST_TRANS
	{
		get
		{
			return this.skillCastTransform;
		}
	}

	public UnityEngine.Transform STAT_UI_TRANS
	{
		get
		{
			return this.statUITransform;
		}
	}

	public UnityEngine.Transform COUNTER_ROOT
	{
		get
		{
			return this.counter;
		}
	}

	public UnityEngine.GameObject EFFECT_FONT_POOL
	{
		get
		{
			return this.effectFont;
		}
	}

	public UnityEngine.Transform SKILL_ICON_TRANS
	{
		get
		{
			return this.skillIconTransform;
		}
		set
		{
			this.skillIconTransform = value;
		}
	}

	public UnityEngine.ParticleSystem SKILL_ICON_PS
	{
		get
		{
			return this.skillIconPS;
		}
	}

	public UnityEngine.Transform BUFF_ICON_POOL
	{
		get
		{
			return this.buffIconPool;
		}
		set
		{
			this.buffIconPool = value;
		}
	}

	public UnityEngine.Transform BUFF_ICON_CENTER
	{
		get
		{
			return this.buffIconCenter;
		}
		set
		{
			this.buffIconCenter = value;
		}
	}

	public TWBattleDamage BATTLE_DAMAGE
	{
		get
		{
			return this.battleDamage;
		}
		set
		{
			this.battleDamage = value;
		}
	}

	/// <summary>
	/// Casts the invocation's numeric animType and timing to their enum types and forwards its
	/// text; a null invocation, such as one from a missed table lookup, shows nothing.
	/// </summary>
	public void AddEffectFont(GarsaTo.SkillInvocation invocation)
	{
		if (this.effectFontPool == null)
		{
			return;
		}
		if (invocation == null)
		{
			return;
		}
		this.AddEffectFont((GarsaTo.Pattern.ACTION_FONT_ANIM)invocation.animType, invocation.text, (GarsaTo.SkillInvocationProtocal.Timing)invocation.timing);
	}

	/// <summary>
	/// The text of an invocation kind, as the game data's SkillInvocationProtocal holds it under the
	/// kind's number. Nothing is shown for a kind the data lacks.
	/// </summary>
	public void AddEffectFont(GarsaTo.SkillInvocationProtocal.InvocationType type)
	{
		GarsaTo.SkillInvocationProtocal table = ActiveSkillSys.GetProtocol<GarsaTo.SkillInvocationProtocal>();
		GarsaTo.SkillInvocation invocation = null;
		// TryGetValue leaves invocation null on a miss, and the overload it is passed to then
		// returns without showing anything.
		if (table != null && table._skillInvocationDict != null)
		{
			table._skillInvocationDict.TryGetValue((int)type, out invocation);
		}
		this.AddEffectFont(invocation);
	}

	/// <summary>The animation played when the slot resists a buff ("EffectImmune" under the HUD), or null.</summary>
	public UnityEngine.GameObject EFFECT_IMMUNE
	{
		get
		{
			UnityEngine.Transform immune = base.transform.Find("EffectImmune");
			return (immune != null) ? immune.gameObject : null;
		}
	}

	/// <summary>
	/// Drops empty text, then stages the text by timing. An INSTANT_FONT text is released and
	/// playback started at once, a DAMAGE_FONT text waits in its own queue, and any other timing
	/// goes to the turn queue.
	/// </summary>
	public void AddEffectFont(GarsaTo.Pattern.ACTION_FONT_ANIM anim_type, string text, GarsaTo.SkillInvocationProtocal.Timing timing = GarsaTo.SkillInvocationProtocal.Timing.INSTANT_FONT)
	{
		if (this.effectFontPool == null)
		{
			return;
		}
		if (text == string.Empty)
		{
			return;
		}
		BSUIInfo.EffectFontInfo item = new BSUIInfo.EffectFontInfo
		{
			actionFontAnimType = anim_type,
			actionFontName = text
		};
		if (timing == GarsaTo.SkillInvocationProtocal.Timing.INSTANT_FONT)
		{
			this.effect_fontList_Instance.Enqueue(item);
			this.SetPlayEffectFont(timing);
		}
		else if (timing == GarsaTo.SkillInvocationProtocal.Timing.DAMAGE_FONT)
		{
			this.effect_fontList_Damage.Enqueue(item);
		}
		else
		{
			this.effect_fontList_Turn.Enqueue(item);
		}
	}

	/// <summary>
	/// Returns the first pool object, in child order, whose animation is not playing, and reports
	/// its position through index; returns null with index 0 when every entry is busy or null, or
	/// when the pool is missing.
	/// </summary>
	private UnityEngine.GameObject GetReadyEffectFont(ref int index)
	{
		index = 0;
		if (this.effectFontPool == null)
		{
			return null;
		}
		for (int i = 0; i < this.effectFontPool.Length; i++)
		{
			if (this.effectFontPool[i] != null)
			{
				if (!this.effectFontPool[i].animation.isPlaying)
				{
					index = i;
					return this.effectFontPool[i];
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Moves all staged texts of one timing into the play queue, keeping their order; a timing
	/// other than the three named ones moves nothing.
	/// </summary>
	private void AddQueueEffectFont(GarsaTo.SkillInvocationProtocal.Timing timing)
	{
		if (timing == GarsaTo.SkillInvocationProtocal.Timing.INSTANT_FONT)
		{
			if (this.effect_fontList_Instance.Count <= 0)
			{
				return;
			}
			while (this.effect_fontList_Instance.Count > 0)
			{
				BSUIInfo.EffectFontInfo item = this.effect_fontList_Instance.Dequeue();
				this.effect_fontList_Play.Enqueue(item);
			}
		}
		else if (timing == GarsaTo.SkillInvocationProtocal.Timing.DAMAGE_FONT)
		{
			if (this.effect_fontList_Damage.Count <= 0)
			{
				return;
			}
			while (this.effect_fontList_Damage.Count > 0)
			{
				BSUIInfo.EffectFontInfo item2 = this.effect_fontList_Damage.Dequeue();
				this.effect_fontList_Play.Enqueue(item2);
			}
		}
		else if (timing == GarsaTo.SkillInvocationProtocal.Timing.TURN)
		{
			if (this.effect_fontList_Turn.Count <= 0)
			{
				return;
			}
			while (this.effect_fontList_Turn.Count > 0)
			{
				BSUIInfo.EffectFontInfo item3 = this.effect_fontList_Turn.Dequeue();
				this.effect_fontList_Play.Enqueue(item3);
			}
		}
	}

	/// <summary>
	/// Releases instant, then damage, then turn texts, so they play in that order after anything
	/// already queued. Playback starts only when no PlayEffectFont call is already scheduled, which
	/// keeps a single chain running.
	/// </summary>
	public void SetPlayEffectFontAll()
	{
		this.AddQueueEffectFont(GarsaTo.SkillInvocationProtocal.Timing.INSTANT_FONT);
		this.AddQueueEffectFont(GarsaTo.SkillInvocationProtocal.Timing.DAMAGE_FONT);
		this.AddQueueEffectFont(GarsaTo.SkillInvocationProtocal.Timing.TURN);
		if (!this.IsInvoking("PlayEffectFont"))
		{
			this.PlayEffectFont();
		}
	}

	/// <summary>
	/// Releases one timing's texts behind those already in the play queue and starts the chain only
	/// if no call is pending.
	/// </summary>
	public void SetPlayEffectFont(GarsaTo.SkillInvocationProtocal.Timing timing = GarsaTo.SkillInvocationProtocal.Timing.INSTANT_FONT)
	{
		this.AddQueueEffectFont(timing);
		if (!this.IsInvoking("PlayEffectFont"))
		{
			this.PlayEffectFont();
		}
	}

	/// <summary>
	/// Shows one queued text per step and reschedules itself every 0.2 seconds; once the play queue
	/// is empty the chain ends without a further Invoke. When all pool objects are busy the text
	/// stays queued and the step retries after 0.1 seconds.
	/// </summary>
	private void PlayEffectFont()
	{
		if (this.effectFontPool == null)
		{
			return;
		}
		if (this.effect_fontList_Play.Count <= 0)
		{
			return;
		}
		int num = 0;
		UnityEngine.GameObject readyEffectFont = this.GetReadyEffectFont(ref num);
		if (readyEffectFont == null)
		{
			base.Invoke("PlayEffectFont", 0.1f);
			return;
		}
		BSUIInfo.EffectFontInfo effectFontInfo = this.effect_fontList_Play.Dequeue();
		UnityEngine.Transform transform = readyEffectFont.transform.Find("FontText");
		SpriteText component = transform.GetComponent<SpriteText>();
		// Height from pool position and slot side: pool position 2 with effectFontYPos 20 gives 30
		// - 45 - 20 = -35 on slot 1, or 30 - 45 + 20 = 5 on slot 3.
		float num2 = 30f - (float)this.ftPos[num] + this.GetEffectFontPos();
		// Scale and height are reset before setup, so each play starts from the same scale and the
		// computed height whatever the object held before.
		transform.localScale = UnityEngine.Vector3.one;
		transform.localPosition = new UnityEngine.Vector3(transform.transform.localPosition.x, num2, transform.transform.localPosition.z);
		float aniTime = BattleBundle.SetupOfFounder(readyEffectFont, component, effectFontInfo);
		Util.PlayAnimation(readyEffectFont);
		base.Invoke("PlayEffectFont", 0.2f);
	}

	/// <summary>
	/// Discards every staged and pending text, stops all pool animations and cancels any scheduled
	/// PlayEffectFont, so nothing more appears until new texts are added.
	/// </summary>
	public void StopEffectFont()
	{
		if (this.effectFontPool == null)
		{
			return;
		}
		this.effect_fontList_Instance.Clear();
		this.effect_fontList_Damage.Clear();
		this.effect_fontList_Turn.Clear();
		this.effect_fontList_Play.Clear();
		for (int i = 0; i < this.effectFontPool.Length; i++)
		{
			Util.StopAnimation(this.effectFontPool[i]);
		}
		base.CancelInvoke("PlayEffectFont");
	}

	/// <summary>
	/// Rebuilds both maps from the Stat_UI children and does nothing more when Stat_UI is absent.
	/// Clearing first lets it run again without Dictionary.Add failing on duplicate keys. A child
	/// found without a SpriteRoot is left out of the maps.
	/// </summary>
	public void SetDrawLayer()
	{
		this.drawLayerDic.Clear();
		this.spriteRootDic.Clear();
		if (this.statUITransform != null)
		{
			SpriteRoot component = this.statUITransform.Find("AttrLevel/Attribute/01").GetComponent<SpriteRoot>();
			if (component != null)
			{
				this.drawLayerDic.Add("Attribute", component.drawLayer);
			}
			component = this.statUITransform.Find("Frame_Gauge").GetComponent<SpriteRoot>();
			if (component != null)
			{
				this.spriteRootDic.Add("Frame_Gauge", component);
				this.drawLayerDic.Add("Frame_Gauge", component.drawLayer);
			}
			// The HP and SP sets use the same four gauge suffixes, each saved under its own full
			// key.
			UnityEngine.Transform transform = this.statUITransform.Find("HP_GaugeSet");
			component = transform.Find("HP_Gauge_filled").GetComponent<SpriteRoot>();
			if (component != null)
			{
				this.spriteRootDic.Add("HP_Gauge_filled", component);
				this.drawLayerDic.Add("HP_Gauge_filled", component.drawLayer);
			}
			component = transform.Find("HP_Gauge_sub_empty").GetComponent<SpriteRoot>();
			if (component != null)
			{
				this.spriteRootDic.Add("HP_Gauge_sub_empty", component);
				this.drawLayerDic.Add("HP_Gauge_sub_empty", component.drawLayer);
			}
			component = transform.Find("HP_Gauge_sub_filled").GetComponent<SpriteRoot>();
			if (component != null)
			{
				this.spriteRootDic.Add("HP_Gauge_sub_filled", component);
				this.drawLayerDic.Add("HP_Gauge_sub_filled", component.drawLayer);
			}
			component = transform.Find("HP_Gauge_empty").GetComponent<SpriteRoot>();
			if (component != null)
			{
				this.spriteRootDic.Add("HP_Gauge_empty", component);
				this.drawLayerDic.Add("HP_Gauge_empty", component.drawLayer);
			}
			transform = this.statUITransform.Find("SP_GaugeSet");
			component = transform.Find("SP_Gauge_filled").GetComponent<SpriteRoot>();
			if (component != null)
			{
				this.spriteRootDic.Add("SP_Gauge_filled", component);
				this.drawLayerDic.Add("SP_Gauge_filled", component.drawLayer);
			}
			component = transform.Find("SP_Gauge_sub_empty").GetComponent<SpriteRoot>();
			if (component != null)
			{
				this.spriteRootDic.Add("SP_Gauge_sub_empty", component);
				this.drawLayerDic.Add("SP_Gauge_sub_empty", component.drawLayer);
			}
			component = transform.Find("SP_Gauge_sub_filled").GetComponent<SpriteRoot>();
			if (component != null)
			{
				this.spriteRootDic.Add("SP_Gauge_sub_filled", component);
				this.drawLayerDic.Add("SP_Gauge_sub_filled", component.drawLayer);
			}
			component = transform.Find("SP_Gauge_empty").GetComponent<SpriteRoot>();
			if (component != null)
			{
				this.spriteRootDic.Add("SP_Gauge_empty", component);
				this.drawLayerDic.Add("SP_Gauge_empty", component.drawLayer);
			}
		}
	}

	public float EffectFontFixedY
	{
		get
		{
			return this._effectFontFixedYPos;
		}
		set
		{
			this._effectFontFixedYPos = value;
		}
	}

	/// <summary>
	/// Slots 3, 4 and 5 get +effectFontYPos and every other slot gets -effectFontYPos; with
	/// effectFontYPos 20, slot 4 gives 20 and slot 0 gives -20.
	/// </summary>
	public float GetEffectFontPos()
	{
		float num = 0f;
		if (this.slotIndex == 3 || this.slotIndex == 4 || this.slotIndex == 5)
		{
			num += this.effectFontYPos;
		}
		else
		{
			num -= this.effectFontYPos;
		}
		return num;
	}

	/// <summary>
	/// Stores the slot only when the effect-font pool exists and has at least one entry; otherwise
	/// the previous slotIndex stays.
	/// </summary>
	public void SetEffectFontPos(int index)
	{
		if (this.effectFontPool == null)
		{
			return;
		}
		if (this.effectFontPool.Length <= 0)
		{
			return;
		}
		this.slotIndex = index;
	}

	/// <summary>
	/// Adds an offset chosen by index, 0 to 8, to each stat sprite's saved base layer. The table
	/// reads column-wise: indices 0, 3 and 6 give 100, 200 and 300, indices 1, 4 and 7 give 400,
	/// 500 and 600, and 2, 5 and 8 give 700, 800 and 900. Index 4, for example, turns a base layer
	/// of 5 into 505.
	/// </summary>
	public void ChangeDrawLayer(int index)
	{
		int[] array = new int[]
		{
			100,
			400,
			700,
			200,
			500,
			800,
			300,
			600,
			900
		};
		int num = array[index];
		// The map lookups below need SetDrawLayer to have stored every key; a missing key throws
		// KeyNotFoundException.
		if (this.statUITransform != null)
		{
			int drawLayer = this.drawLayerDic["Attribute"];
			// Every sprite under AttrLevel/Attribute takes the base recorded from its 01 child,
			// not its own layer.
			SpriteRoot[] componentsInChildren = this.statUITransform.Find("AttrLevel/Attribute").GetComponentsInChildren<SpriteRoot>();
			SpriteRoot[] array2 = componentsInChildren;
			for (int i = 0; i < array2.Length; i++)
			{
				SpriteRoot spriteRoot = array2[i];
				spriteRoot.SetDrawLayer(drawLayer + num);
			}
			SpriteRoot spriteRoot2 = this.spriteRootDic["Frame_Gauge"];
			int drawLayer2 = this.drawLayerDic["Frame_Gauge"];
			spriteRoot2.SetDrawLayer(drawLayer2 + num);
			spriteRoot2 = this.spriteRootDic["HP_Gauge_filled"];
			drawLayer2 = this.drawLayerDic["HP_Gauge_filled"];
			spriteRoot2.SetDrawLayer(drawLayer2 + num);
			spriteRoot2 = this.spriteRootDic["HP_Gauge_sub_empty"];
			drawLayer2 = this.drawLayerDic["HP_Gauge_sub_empty"];
			spriteRoot2.SetDrawLayer(drawLayer2 + num);
			// An optional "Empty Bar" child takes its parent gauge's base plus the same offset,
			// and is skipped when absent.
			UnityEngine.Transform transform = spriteRoot2.gameObject.transform.Find("HP_Gauge_sub_empty - Empty Bar");
			if (transform != null)
			{
				spriteRoot2 = transform.GetComponent<SpriteRoot>();
				spriteRoot2.SetDrawLayer(drawLayer2 + num);
			}
			spriteRoot2 = this.spriteRootDic["HP_Gauge_sub_filled"];
			drawLayer2 = this.drawLayerDic["HP_Gauge_sub_filled"];
			spriteRoot2.SetDrawLayer(drawLayer2 + num);
			spriteRoot2 = this.spriteRootDic["HP_Gauge_empty"];
			drawLayer2 = this.drawLayerDic["HP_Gauge_empty"];
			spriteRoot2.SetDrawLayer(drawLayer2 + num);
			transform = spriteRoot2.gameObject.transform.Find("HP_Gauge_empty - Empty Bar");
			if (transform != null)
			{
				spriteRoot2 = transform.GetComponent<SpriteRoot>();
				spriteRoot2.SetDrawLayer(drawLayer2 + num);
			}
			spriteRoot2 = this.spriteRootDic["SP_Gauge_filled"];
			drawLayer2 = this.drawLayerDic["SP_Gauge_filled"];
			spriteRoot2.SetDrawLayer(drawLayer2 + num);
			spriteRoot2 = this.spriteRootDic["SP_Gauge_sub_empty"];
			drawLayer2 = this.drawLayerDic["SP_Gauge_sub_empty"];
			spriteRoot2.SetDrawLayer(drawLayer2 + num);
			transform = spriteRoot2.gameObject.transform.Find("SP_Gauge_sub_empty - Empty Bar");
			if (transform != null)
			{
				spriteRoot2 = transform.GetComponent<SpriteRoot>();
				spriteRoot2.SetDrawLayer(drawLayer2 + num);
			}
			spriteRoot2 = this.spriteRootDic["SP_Gauge_sub_filled"];
			drawLayer2 = this.drawLayerDic["SP_Gauge_sub_filled"];
			spriteRoot2.SetDrawLayer(drawLayer2 + num);
			spriteRoot2 = this.spriteRootDic["SP_Gauge_empty"];
			drawLayer2 = this.drawLayerDic["SP_Gauge_empty"];
			spriteRoot2.SetDrawLayer(drawLayer2 + num);
			transform = spriteRoot2.gameObject.transform.Find("SP_Gauge_empty - Empty Bar");
			if (transform != null)
			{
				spriteRoot2 = transform.GetComponent<SpriteRoot>();
				spriteRoot2.SetDrawLayer(drawLayer2 + num);
			}
		}
	}
}
