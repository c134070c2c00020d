/// <summary>
/// Names of the render layers. Cameras cull and UIManager hit-tests by these layers (LayerMask.NameToLayer).
/// </summary>
public static class WTLayerMaskDef
{
	public static class UI
	{
		// The GUI camera always draws this layer and takes input on it.
		public const string Default = "UI";
		// Drawn by the GUI camera only while a skill preview shows it.
		public const string CONTENTS = "UIContents";
	}

	public static class Popup
	{
		// Popups shown below the top one: drawn, no input.
		public const string Modeless = "Popup";
		// The top popup: drawn and takes input.
		public const string ModelessUI = "PopupUI";
		public const string ALWAYS_ON_TOP = "PopupAlwaysOnTop";
	}

	public static class Battle
	{
		// The battle map, drawn by the field camera.
		public const string WorldBG = "BattleWorld";
		// The battle HUD, drawn by the GUI camera.
		public const string Placeholder = "BattlePlaceholder";
		public const string POPUP = "BattlePopup";
		public const string POPUP_FOR_MAP = "BattlePopupForMap";
	}

	public static class Village
	{
		// The village field and its units, drawn by the field camera.
		public const string GUI = "Village";
		// The village HUD, drawn by the GUI camera.
		public const string Placeholder = "VillagePlaceholder";
		public const string MASK = "VillageMask";
	}
}
