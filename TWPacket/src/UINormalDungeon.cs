/*
 * Sets up the world-map entry for the normal dungeon category and passes its open, close and
 * name-text hooks from UIDungeon on to the world-map popup state. Init first hides all difficulty
 * icons and numbers. It then reads the difficulty held by the world-map sub-state, shows the icon
 * and number for that difficulty, and tints the name texts and the title sprite to match. The
 * other overrides fetch the same sub-state object and pass it this instance for its map effect, or
 * call the base name-text helpers.
 */
using UnityEngine;
using GarsaTo;

public sealed class UINormalDungeon : UIDungeon
{
	public override void Init(Dungeon dungeon)
	{
		base.Init(dungeon);
		// Every child lookup is null-checked, so a prefab missing any of these paths still
		// initializes. The hard and hell icons start hidden, and only the selected difficulty
		// turns its own icon back on.
		Transform transform = Util.GetChild<Transform>(base.transform, "Title/Title/Icon_Hard");
		Transform transform2 = Util.GetChild<Transform>(base.transform, "Title/Title/Icon_Hell");
		if (transform != null)
		{
			transform.gameObject.SetActive(false);
		}
		if (transform2 != null)
		{
			transform2.gameObject.SetActive(false);
		}
		Transform transform3 = Util.GetChild<Transform>(base.transform, "Title/Title/Number_Normal");
		Transform transform4 = Util.GetChild<Transform>(base.transform, "Title/Title/Number_Hard");
		Transform transform5 = Util.GetChild<Transform>(base.transform, "Title/Title/Number_Hell");
		// There are two name text objects, one inside the Mover container and one directly under
		// Text_DungeonName, and each difficulty gives both the same tint.
		SpriteText spriteText = Util.GetChild<SpriteText>(base.transform, "Title/Title/Text_DungeonName/Mover/TextContainer/Text");
		SpriteText spriteText2 = Util.GetChild<SpriteText>(base.transform, "Title/Title/Text_DungeonName/Text");
		PackedSprite packedSprite = Util.GetChild<PackedSprite>(base.transform, "Title/Title");
		if (transform3 != null)
		{
			transform3.gameObject.SetActive(false);
		}
		if (transform4 != null)
		{
			transform4.gameObject.SetActive(false);
		}
		if (transform5 != null)
		{
			transform5.gameObject.SetActive(false);
		}
		// The cast assumes the sub-state registered for the world map UI is a
		// WorldMapUIPopupState. If m_difficult matches none of the three branches, every icon and
		// number stays hidden and no colors are set.
		WorldMapUIPopupState worldMapUIPopupState = (WorldMapUIPopupState)Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI);
		if (worldMapUIPopupState.m_difficult == WorldMapUIPopupState.DungeonDifficult.NORMAL)
		{
			if (transform3 != null)
			{
				transform3.gameObject.SetActive(true);
			}
			if (spriteText != null)
			{
				spriteText.SetColor(new Color(0f, 0f, 0f, 1f));
			}
			if (spriteText2 != null)
			{
				spriteText2.SetColor(new Color(0f, 0f, 0f, 1f));
			}
			if (packedSprite != null)
			{
				// Each difficulty gives the title sprite the same alpha; only the RGB part
				// changes.
				packedSprite.SetColor(new Color(1f, 1f, 1f, 0.34509805f));
			}
		}
		else if (worldMapUIPopupState.m_difficult == WorldMapUIPopupState.DungeonDifficult.HARD)
		{
			// Normal has no icon of its own, but hard shows both its icon and its number.
			if (transform != null)
			{
				transform.gameObject.SetActive(true);
			}
			if (transform4 != null)
			{
				transform4.gameObject.SetActive(true);
			}
			if (spriteText != null)
			{
				spriteText.SetColor(new Color(0.101960786f, 0.18039216f, 0.39215687f, 1f));
			}
			if (spriteText2 != null)
			{
				spriteText2.SetColor(new Color(0.101960786f, 0.18039216f, 0.39215687f, 1f));
			}
			if (packedSprite != null)
			{
				packedSprite.SetColor(new Color(0.7647059f, 0.87058824f, 1f, 0.34509805f));
			}
		}
		else if (worldMapUIPopupState.m_difficult == WorldMapUIPopupState.DungeonDifficult.HELL)
		{
			if (transform2 != null)
			{
				transform2.gameObject.SetActive(true);
			}
			if (transform5 != null)
			{
				transform5.gameObject.SetActive(true);
			}
			if (spriteText != null)
			{
				spriteText.SetColor(new Color(0.32156864f, 0.15294118f, 0.16862746f, 1f));
			}
			if (spriteText2 != null)
			{
				spriteText2.SetColor(new Color(0.32156864f, 0.15294118f, 0.16862746f, 1f));
			}
			if (packedSprite != null)
			{
				packedSprite.SetColor(new Color(1f, 0.83137256f, 0.83137256f, 0.34509805f));
			}
		}
	}

	protected override void OpenUI()
	{
		WorldMapUIPopupState worldMapUIPopupState = (WorldMapUIPopupState)Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI);
		// Hands this dungeon entry to the world-map state, which starts the map effect for the
		// normal category.
		worldMapUIPopupState.StartMapEffectOfNormalDungeonCategory(this);
	}

	// A locked dungeon is opened by clearing the one before it, so it cannot be selected until then.
	protected override bool CheckOpenable()
	{
		return !IsLocked();
	}

	protected override void CloseUI()
	{
		WorldMapUIPopupState worldMapUIPopupState = (WorldMapUIPopupState)Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI);
		worldMapUIPopupState.CloseMapScrollListOfNormalDungeonCategory();
	}

	protected override bool IsLocked()
	{
		// Whether the dungeon opens depends only on this static check, not on the dungeon passed
		// to Init.
		return !Dungeon.NormalDungeonIsOpen();
	}

	protected override void OpenEffect()
	{
		// The name text is set before the world-map open effect starts. CloseEffect only hides the
		// text and starts no map effect.
		SetNameText();
		WorldMapUIPopupState worldMapUIPopupState = (WorldMapUIPopupState)Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI);
		worldMapUIPopupState.OpenMapEffectOfNormalDungeonCategory(this);
	}

	protected override void CloseEffect(bool bImmediately)
	{
		UnsetNameText(bImmediately);
	}

	protected override void ResumeNameText()
	{
		// Runs the base ContinueNameText coroutine on this component, so it stops if this
		// GameObject is deactivated or destroyed.
		Coroutine coroutine = base.StartCoroutine(this.ContinueNameText());
	}
}
