using System;
using GameServerStandIn;
using Xunit;

/// <summary>The screens' shared parts (popup hooks, placeholder rules): a screen opens from the village and closes.</summary>
[Collection("Boot")]
public class CoreTests
{
	[Fact]
	public void HeroPubOpensFromTheVillageWithItsHeroesAndCloses()
	{
		GameServer server = new GameServer(0, 0);
		string[] log = BootTests.Play(server, "wait 120", "tap Popup_DailyBonus/Button_Close", "wait 30", "tap 02Hero Button", "wait 30", "show", "tap HeroPubUI/01Top/Close_Button", "wait 30");

		string text = string.Join("\n", log);
		int opened = Array.FindIndex(log, l => l.StartsWith("popup SUBSTATE_HERO_PUB_UI", StringComparison.Ordinal));
		int closed = Array.IndexOf(log, "popup closed SUBSTATE_HERO_PUB_UI");
		Assert.True(opened >= 0 && closed > opened, text);
		// The start builds the hero list before the on-top hook opens the hero tab on it.
		Assert.True(Array.Exists(log, l => l.Contains("HeroPubUI/05Left/UnitScrollList(Clone): ") && !l.EndsWith(": 0 items", StringComparison.Ordinal)), text);
		Assert.False(Array.Exists(log, l => l.StartsWith("exception ", StringComparison.Ordinal)), text);
	}
}

/// <summary>
/// The placeholder rules that the hero objects (MakeHeroObject, VerifyFormat) and the list items
/// (GetElement casts) rest on: a placeholder answers as the code that asks it expects.
/// </summary>
[Collection("Engine")]
public class PlaceholderRuleTests
{
	[Fact]
	public void PlaceholderAnswersATestWithNothingAUseWithABlankAndACastWithItsClass()
	{
		UnityEngine.GameObject prefab = (UnityEngine.GameObject)UnityEngine.Resources.Load("Prefabs/RuleTest", typeof(UnityEngine.GameObject));
		UnityEngine.GameObject copy = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(prefab);
		UnityEngine.GameObject core = copy.transform.Find("core").gameObject;
		try
		{
			// Only tested: not there, so MakeHeroObject adds its own, disabled CharTransition.
			Assert.True(!core.GetComponent<CharTransition>());
			Assert.True(core.GetComponent<CharTransition>() == null);
			// Used: there, blank and enabled; a collider is a box.
			CharTransition used = core.GetComponent<CharTransition>();
			Assert.True(used.enabled);
			Assert.IsType<UnityEngine.BoxCollider>(core.transform.collider);
			// VerifyFormat wants one sprite manager under a hero; the game's own scripts are only where they are.
			Assert.Single(copy.GetComponentsInChildren<SpriteManager>());
			Assert.Empty(copy.GetComponentsInChildren<UnitActor>());
			UIListItemContainer item = core.GetComponent<UIListItemContainer>();
			Assert.IsType<UIRadioBtn>((UIRadioBtn)item.GetElement("BtnRadio"));
			Assert.IsType<UIStateToggleBtn>(item.GetElement("OptionToggle_ListItem") as UIStateToggleBtn);
			Assert.IsType<SpriteRoot>(item.GetElement("Frame"));
			Assert.Null(UnityEngine.Resources.Load("Prefabs/HeroGroup/1/AnimationClip/Normal/", typeof(UnityEngine.AnimationClip)));
		}
		finally
		{
			UnityEngine.Object.DestroyImmediate(copy);
		}
	}
}

/// <summary>
/// One kind of goods, one value (TWGoodsType): a reply's goods come out under every name that the files test them by.
/// </summary>
[Collection("Engine")]
public class GoodsNameTests
{
	[Fact]
	public void EquipmentGoodsAreBuiltByTheNameTheRewardPopupAsksWith()
	{
		// DungeonGetRewardPopupState.CreateItem asks for EQUIPMENT; the factory must build the equipment under that name.
		JSONObject json = new JSONObject("{\"equipment_rsc_id\":1,\"equipment_id\":7,\"equipment_powerup_level\":2,\"base\":{\"type\":1,\"capacity\":10},\"equipment_socket_count\":0}");
		TWEquipmentInstance equipment = Assert.IsType<TWEquipmentInstance>(TWGoodsTypeInstance.CreateElementSOFromTypeJSONParam(GarsaTo.TWGoodsType.Type.EQUIPMENT, json));
		Assert.True(equipment.id == 7 && equipment.powerupLevel == 2 && equipment.optionList.Count == 1);
	}
}

/// <summary>JsonFxObject, the JsonFx-backed JSON node: a hash built from no text is an empty hash.</summary>
public class JsonFxObjectTests
{
	[Fact]
	public void SetDataHashFromAnEmptyStringCountsNoneAndClears()
	{
		JsonFxObject hash = JsonFxObject.SetDataHash("");
		Assert.Equal(JsonFxObject.Type.OBJECT, hash.JsonType);
		Assert.Equal(0, hash.Count);
		hash.Clear();
		Assert.Equal(0, hash.Count);
	}
}

/// <summary>Util's helpers, called as the screens call them.</summary>
[Collection("Engine")]
public class UtilTests
{
	[Fact]
	public void WordwrapStringLiteBreaksBetweenWords()
	{
		Assert.Equal("aaa\nbbb", Util.WordwrapStringLite("aaa bbb", 5f, s => s.Length));
	}

	[Fact]
	public void IsContainLocalizedLanguageFindsKanaButNotLatinLetters()
	{
		Assert.False(Util.IsContainLocalizedLanguage("Hero"));
		Assert.True(Util.IsContainLocalizedLanguage("ひかり") && Util.IsContainLocalizedLanguage("カタナ"));
	}

	[Fact]
	public void HideAllChildrenHidesEachSpriteAndText()
	{
		UnityEngine.GameObject root = new UnityEngine.GameObject("HideRoot");
		UnityEngine.GameObject child = new UnityEngine.GameObject("Child");
		child.transform.parent = root.transform;
		PackedSprite sprite = child.AddComponent<PackedSprite>();
		SpriteText text = child.AddComponent<SpriteText>();
		try
		{
			Util.HideAllChildren(root);
			Assert.True(sprite.IsHidden() && text.IsHidden());
		}
		finally
		{
			UnityEngine.Object.DestroyImmediate(root);
		}
	}
}

/// <summary>LocalizedText's tables, loaded in the boot scene as the option popup loads them.</summary>
[Collection("Engine")]
public class LocalizedTextTests : IClassFixture<ClientNetworkTests.Scene>
{
	[Fact]
	public void LoadAfterLoadNoFontTakesItsOwnLanguagesTableBack()
	{
		LocalizedText.Load("ENG");
		LocalizedText.LoadNoFont("JPN");
		LocalizedText.Load("ENG");

		object table = typeof(LocalizedText).GetField("textTable", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(LocalizedText.instance);
		Assert.Equal("ENG", typeof(TextTable).GetField("language", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(table));
	}
}

/// <summary>UIDynamicLabel's emoticons, laid out in the boot scene as a chat line lays them out.</summary>
[Collection("Engine")]
public class DynamicLabelTests : IClassFixture<ClientNetworkTests.Scene>
{
	[Fact]
	public void NewEmoticonTextDropsTheOldTextsEmoticons()
	{
		UIDynamicLabel label = new UnityEngine.GameObject("Message").AddComponent<UIDynamicLabel>();
		try
		{
			label.EmoticonText = "a" + Emoticon.Tag(1);
			Assert.NotNull(label.transform.Find("1"));
			label.EmoticonText = "abc" + Emoticon.Tag(1);
			Assert.True(label.transform.Find("1") == null && label.transform.Find("3") != null);
		}
		finally
		{
			UnityEngine.Object.DestroyImmediate(label.gameObject);
		}
	}
}
