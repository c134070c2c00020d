// The start's input lines: a player's taps, typing, back key and touches, given as lines of text (typed, or piped from a file).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using UnityEngine;

namespace Example
{
	/// <summary>
	/// The lines a player gives: each runs at the start of a frame, one a frame, from the first frame
	/// in the village (or in the prologue, for a new player), and is echoed in the log as "> line" with its outcome.
	///   tap PATH [K]     presses (Tap()) the active EZ GUI control or list item whose object path ends
	///                    with PATH, the top popup's first, then the rest of the scene; K: the K-th match from 0
	///   item PATH N      presses item N of the scroll list at PATH
	///   type PATH TEXT   puts TEXT into the text field at PATH and commits it, as the return key does
	///   key back         the back key (Escape) held for one frame
	///   touch            the screen touched (mouse button 0) for one frame and released the next
	///   pause            the app sent to the background and brought back (OnApplicationPause true, then false)
	///   show             the pressable controls of the top popup, or of the village when no popup is
	///                    open, with path and text; each list with its item count; each text label
	///   wait N           the next line waits N frames
	///   coupon TEXT      the player leaves the game, types TEXT as a coupon on the native side and comes back
	/// With "title" as the first line, the lines start on the title instead, once it waits on the player ("touch to
	/// start" shows, or a popup is open), and the driver taps nothing for the player in that run.
	/// </summary>
	public sealed partial class BootDriver
	{
		private readonly ConcurrentQueue<string> m_lines = new ConcurrentQueue<string>();
		private readonly List<KeyCode> m_keys = new List<KeyCode>();
		private bool m_pointer;
		private bool m_linesStarted;
		private bool m_onTitle;
		private int m_nextLine;

		/// <summary>Queues a line (from any thread); it runs at the start of a frame, after the lines before it.</summary>
		public void Input(string line)
		{
			if (line != null) m_lines.Enqueue(line);
		}

		/// <summary>True once every line queued has run and its wait or input frames are over.</summary>
		public bool LinesDone
		{
			get { return m_linesStarted && m_lines.IsEmpty && Frame >= m_nextLine; }
		}

		private void RunLine()
		{
			string first;
			if (!m_linesStarted && !m_onTitle && m_lines.TryPeek(out first) && first.Trim() == "title")
			{
				m_lines.TryDequeue(out first);
				m_onTitle = true;
			}
			if (!m_linesStarted)
			{
				bool onTitle = m_onTitle && Game.GameState == Game.GAME_STATE.GAMESTATE_TITLE && (Game.CountSubGameStateStack > 0 || TouchToStart() != null);
				if (Game.GameState != Game.GAME_STATE.GAMESTATE_PLAY && Game.GameState != Game.GAME_STATE.GAMESTATE_PROLOGUE && !onTitle) return;
				m_linesStarted = true;
				m_nextLine = Frame;
			}
			// A player waits for the game's answer: while a game request is out (and no error asks the
			// player), no line runs and no wait counts, so a script's frames are the game's own.
			if (TWNetwork.PacketQueue.Count > 0 && TWNetwork.FailedPacket == null && !TWNetwork.IsExistNetErrorAlertPopup)
			{
				m_nextLine = Math.Max(m_nextLine + 1, Frame + 1);
				return;
			}
			string line;
			if (Frame < m_nextLine || !m_lines.TryDequeue(out line)) return;
			line = line.Trim();
			if (line.Length == 0) return;
			Write("> " + line);
			m_nextLine = Frame + 1;
			m_lastLineFrame = Frame;
			string command = line.Split(' ')[0];
			string rest = line.Substring(command.Length).Trim();
			try
			{
				switch (command)
				{
					case "tap": TapLine(rest); break;
					case "item": ItemLine(rest); break;
					case "drag": DragLine(rest); break;
					case "type": TypeLine(rest); break;
					case "key": KeyLine(rest); break;
					case "touch": TouchLine(); break;
					case "pause": PauseLine(); break;
					case "show": ShowLine(); break;
					case "wait": WaitLine(rest); break;
					case "coupon": CouponLine(rest); break;
					default: Write("unknown line: " + line + " (tap, item, drag, type, key back, touch, pause, show, wait, coupon)"); break;
				}
			}
			catch (Exception e)
			{
				// The client's own handlers ran inside the press: what they threw is the client's exception.
				Debug.LogException(e);
			}
		}

		private void TapLine(string rest)
		{
			int k;
			string path = SplitLastNumber(rest, out k);
			List<MonoBehaviour> found = Find(path, c => c is UIControlBase || c is UIListItemContainer);
			if (k < 0) k = 0;
			if (found.Count <= k)
			{
				Write("tap refused " + path + ": none found" + (found.Count > 0 ? " (" + found.Count + " match)" : string.Empty));
				return;
			}
			Press("tap", path, found[k]);
		}

		private void ItemLine(string rest)
		{
			int n;
			string path = SplitLastNumber(rest, out n);
			List<MonoBehaviour> lists = Find(path, c => c is UIScrollList);
			if (lists.Count == 0 || n < 0)
			{
				Write("item refused " + rest + ": " + (n < 0 ? "no item number" : "no list found"));
				return;
			}
			UIScrollList list = (UIScrollList)lists[0];
			if (n >= list.Count)
			{
				Write("item refused " + rest + ": the list has " + list.Count + " items");
				return;
			}
			MonoBehaviour item = list.GetItem(n) as MonoBehaviour;
			if (item == null)
			{
				Write("item refused " + rest + ": item " + n + " is no control");
				return;
			}
			Press("item", PathOf(list.transform) + " " + n, item);
		}

		private void DragLine(string rest)
		{
			string[] paths = rest.Split(' ');
			List<MonoBehaviour> from = paths.Length == 2 ? Find(paths[0], c => c is UIButton) : new List<MonoBehaviour>();
			List<MonoBehaviour> to = paths.Length == 2 ? Find(paths[1], c => c is UIControlBase) : new List<MonoBehaviour>();
			if (from.Count == 0 || to.Count == 0)
			{
				Write("drag refused " + rest + ": " + (paths.Length != 2 ? "two paths needed (drag FROM TO)" : "none found"));
				return;
			}
			// The finger moves the control onto the other and lifts there: the other is the drop target.
			string dragged = "drag " + PathOf(from[0].transform) + " onto " + PathOf(to[0].transform);
			if (!((UIButton)from[0]).DragTo(to[0].gameObject))
			{
				Write("drag refused " + rest + ": " + (Refusal(from[0]) ?? "not draggable"));
				return;
			}
			Write(dragged);
		}

		private void TypeLine(string rest)
		{
			string path = rest.Split(' ')[0];
			string text = rest.Substring(path.Length).TrimStart();
			List<MonoBehaviour> fields = Find(path, c => c is UITextField);
			if (fields.Count == 0)
			{
				Write("type refused " + path + ": no text field found");
				return;
			}
			UITextField field = (UITextField)fields[0];
			string why = Refusal(field);
			// The field takes the focus as a finger on it gives it, gets the text, and the return key commits it.
			if (why != null || !field.Tap())
			{
				Write("type refused " + path + ": " + (why ?? "refused"));
				return;
			}
			string fieldPath = PathOf(field.transform);
			int caret = text.Length;
			field.SetInputText(text, ref caret);
			string typed = field.Text;
			field.Commit();
			Write("type " + fieldPath + " \"" + typed + "\"");
		}

		private void KeyLine(string rest)
		{
			if (rest != "back")
			{
				Write("unknown key: " + rest + " (key back)");
				return;
			}
			m_keys.Add(KeyCode.Escape);
			m_nextLine = Frame + 2;
			Write("key back");
		}

		private void TouchLine()
		{
			m_pointer = true;
			m_nextLine = Frame + 2;
			Write("touch");
		}

		private void PauseLine()
		{
			Engine.Pause(true);
			Engine.Pause(false);
			Write("pause and resume");
		}

		private void WaitLine(string rest)
		{
			int n;
			if (!int.TryParse(rest, out n) || n < 0)
			{
				Write("unknown wait: " + rest + " (wait N)");
				return;
			}
			m_nextLine = Frame + Math.Max(1, n);
		}

		// The Android activity stand-in holds the coupon typed; the game goes to the background and back
		// (OnApplicationPause true, then false), as it does around the native coupon page.
		private void CouponLine(string text)
		{
			UnityPlayerActivity.Coupon = text;
			Engine.Pause(true);
			Engine.Pause(false);
			Write("coupon \"" + text + "\" typed; the game paused and resumed");
		}

		private void ShowLine()
		{
			GameObject popup = TopPopup();
			List<MonoBehaviour> all = popup != null ? Children(popup) : Scene();
			Write("show " + (popup != null ? "popup " + Game.TopSubGameState + " (" + PathOf(popup.transform) + ")" : "village (no popup open)"));
			// Controls that share a path (the slots of a grid) are shown once, with their count: tap PATH K takes the K-th.
			List<string> lines = new List<string>();
			Dictionary<string, int> counts = new Dictionary<string, int>();
			foreach (MonoBehaviour c in all)
			{
				string line = null;
				if (c is UIScrollList) line = "list " + PathOf(c.transform) + ": " + ((UIScrollList)c).Count + " items";
				// A label of the client's own (UIDynamicLabel) that no control on its object shows in its text.
				else if (c is UIDynamicLabel && !string.IsNullOrEmpty(((UIDynamicLabel)c).Text) && !all.Exists(o => o is UIControlBase && o.gameObject == c.gameObject)) line = "label " + PathOf(c.transform) + ": " + ((UIDynamicLabel)c).Text;
				else if ((c is UIControlBase || c is UIListItemContainer) && !InList(c))
				{
					// Hidden controls are not seen; those seen but not pressable now say why.
					string why = Refusal(c);
					if (why == "hidden") continue;
					line = (why != null ? "(" + why + ") " : string.Empty) + PathOf(c.transform) + TextOf(c);
				}
				if (line == null) continue;
				int n;
				if (!counts.TryGetValue(line, out n)) lines.Add(line);
				counts[line] = n + 1;
			}
			foreach (string line in lines)
				Write("  " + line + (counts[line] > 1 ? " (x" + counts[line] + ")" : string.Empty));
		}

		/// <summary>An item of a scroll list: shown through its list's count, pressed with item.</summary>
		private static bool InList(MonoBehaviour c)
		{
			UIListItemContainer container = c as UIListItemContainer;
			UIListButton button = c as UIListButton;
			return (container != null && container.list != null) || (button != null && button.list != null);
		}

		/// <summary>Presses a control or list item, logging what was pressed or why it was refused.</summary>
		private void Press(string what, string path, MonoBehaviour control)
		{
			string why = Refusal(control);
			// Named before the press: a popup that closes may move its objects elsewhere.
			string pressedLine = what + " " + (what == "item" ? path : PathOf(control.transform)) + TextOf(control);
			bool pressed = why == null && (control is UIControlBase ? ((UIControlBase)control).Tap() : ((UIListItemContainer)control).Tap());
			if (pressed) Write(pressedLine);
			else Write(what + " refused " + path + ": " + (why ?? "refused"));
		}

		/// <summary>Why a control can't be pressed now, or null when it can.</summary>
		private static string Refusal(MonoBehaviour control)
		{
			if (!control.gameObject.activeInHierarchy) return "inactive";
			UIControlBase c = control as UIControlBase;
			if (c != null)
			{
				if (!c.controlIsEnabled) return "disabled";
				if (c.IsHidden()) return "hidden";
			}
			UIListItemContainer item = control as UIListItemContainer;
			if (item != null && !item.controlIsEnabled) return "disabled";
			if (UIManager.instance != null && UIManager.instance.blockInput) return "input blocked";
			return null;
		}

		/// <summary>The active scripts that match whose object path ends with path: the top popup's first, then the rest of the scene.</summary>
		private static List<MonoBehaviour> Find(string path, Predicate<MonoBehaviour> match)
		{
			List<MonoBehaviour> found = new List<MonoBehaviour>();
			GameObject popup = TopPopup();
			List<MonoBehaviour> all = popup != null ? Children(popup) : new List<MonoBehaviour>();
			foreach (MonoBehaviour c in Scene())
				if (!all.Contains(c)) all.Add(c);
			foreach (MonoBehaviour c in all)
			{
				if (!match(c)) continue;
				string p = PathOf(c.transform);
				if (p == path || p.EndsWith("/" + path, StringComparison.Ordinal)) found.Add(c);
			}
			return found;
		}

		/// <summary>The top popup's object, or null when no popup is open (or the top one shows no object).</summary>
		private static GameObject TopPopup()
		{
			if (Game.CountSubGameStateStack == 0) return null;
			PopupState state = Game.GetSubGSO(Game.TopSubGameState) as PopupState;
			GameObject ui = state != null ? state.UiPopup : null;
			return ui != null && ui.activeInHierarchy ? ui : null;
		}

		private static List<MonoBehaviour> Children(GameObject root)
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (MonoBehaviour c in root.GetComponentsInChildren<MonoBehaviour>(false))
				if (c.gameObject.activeInHierarchy) list.Add(c);
			return list;
		}

		/// <summary>The scene's active scripts, less those of the popups parked in the pool (PopupState keeps a closed popup under "PopupPool", off screen).</summary>
		private static List<MonoBehaviour> Scene()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(MonoBehaviour)))
			{
				MonoBehaviour c = (MonoBehaviour)o;
				if (!PathOf(c.transform).StartsWith("PopupPool/", StringComparison.Ordinal)) list.Add(c);
			}
			return list;
		}

		private static string PathOf(Transform t)
		{
			string path = t.name;
			for (Transform p = t.parent; p != null; p = p.parent) path = p.name + "/" + path;
			return path;
		}

		/// <summary>": text" for a control: its own caption, else the texts of its children (sprite texts, then the client's labels).</summary>
		private static string TextOf(MonoBehaviour control)
		{
			IUIListObject item = control as IUIListObject;
			UIControlBase c = control as UIControlBase;
			string own = c != null ? c.Text : item != null ? item.Text : null;
			if (!string.IsNullOrEmpty(own)) return ": " + own;
			List<string> texts = new List<string>();
			foreach (SpriteText text in control.GetComponentsInChildren<SpriteText>(false))
				if (!string.IsNullOrEmpty(text.Text)) texts.Add(text.Text);
			foreach (UIDynamicLabel label in control.GetComponentsInChildren<UIDynamicLabel>(false))
				if (!string.IsNullOrEmpty(label.Text)) texts.Add(label.Text);
			return texts.Count == 0 ? string.Empty : ": " + string.Join(" | ", texts);
		}

		/// <summary>"PATH N" gives PATH and N; without a number at the end, the whole line and -1.</summary>
		private static string SplitLastNumber(string rest, out int number)
		{
			number = -1;
			int space = rest.LastIndexOf(' ');
			if (space > 0 && int.TryParse(rest.Substring(space + 1), out number)) return rest.Substring(0, space).Trim();
			number = -1;
			return rest;
		}
	}
}
