using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Unity's player reduced to what the scripts need: loads the first scene, runs frames at a fixed 1/30 s and does
/// what the player's touches, keys and the device's dialog do, one command a line.
/// </summary>
public class Host
{
	public const float FrameTime = 1f / 30f;

	public const string Commands = "wait SECONDS, tap NAME, swipe left|right|up|down, doubletap, tilt X, back, answer yes|no, slide NAME VALUE, show, quit";

	private TextWriter m_Out;

	public Host(TextWriter output)
	{
		m_Out = output;
	}

	/// <summary>Loads the first scene: Loader (the phone build) or WebLoader (the web build).</summary>
	public void Start(string firstScene)
	{
		GameConstants.CompileForKibaWebPortal = firstScene == "WebLoader";
		Scenes.Register();
		Player.LoadScene(firstScene);
	}

	public void Frames(int count)
	{
		for (int i = 0; i < count && !Player.HasQuit; i++)
		{
			Player.Frame(FrameTime);
		}
	}

	/// <summary>Runs one command; false once the game has quit (the quit command, or the game's Application.Quit).</summary>
	public bool Run(string line)
	{
		return Command(line) && !Player.HasQuit;
	}

	private bool Command(string line)
	{
		string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return true;
		}
		string rest = line.Trim().Substring(words[0].Length).Trim();
		float number;
		switch (words[0])
		{
			case "wait":
				if (words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out number) && number >= 0)
				{
					Frames((int)Math.Round(number / FrameTime));
					return true;
				}
				break;
			case "tap":
				if (rest.Length > 0)
				{
					if (!MessageBoxOpen())
					{
						Tap(rest);
					}
					return true;
				}
				break;
			case "swipe":
				if (words.Length == 2 && (words[1] == "left" || words[1] == "right" || words[1] == "up" || words[1] == "down"))
				{
					if (!MessageBoxOpen())
					{
						Swipe(words[1]);
					}
					return true;
				}
				break;
			case "doubletap":
				if (words.Length == 1)
				{
					if (!MessageBoxOpen())
					{
						DoubleTap();
					}
					return true;
				}
				break;
			case "tilt":
				// the device's sideways tilt, -1 (left) to 1 (right), held until the next tilt as a phone stays tilted
				if (words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out number) && number >= -1 && number <= 1)
				{
					Input.SetAcceleration(new Vector3(number, 0f, 0f));
					return true;
				}
				break;
			case "back":
				if (words.Length == 1)
				{
					Input.PressKey(KeyCode.Escape);
					Frames(1);
					return true;
				}
				break;
			case "answer":
				if (words.Length == 2 && (words[1] == "yes" || words[1] == "no"))
				{
					Answer(words[1] == "yes" ? AVMsgBoxResponse.YES : AVMsgBoxResponse.NO);
					return true;
				}
				break;
			case "slide":
				if (words.Length == 3 && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out number))
				{
					Slide(words[1], number);
					return true;
				}
				break;
			case "show":
				if (words.Length == 1)
				{
					Show();
					return true;
				}
				break;
			case "quit":
				if (words.Length == 1)
				{
					// as the game does when the player quits from the main menu
					PlayerData.SaveAll();
					return false;
				}
				break;
		}
		m_Out.WriteLine("unknown command '" + line.Trim() + "'; the commands are: " + Commands);
		return true;
	}

	/// <summary>The device's message box is modal: touches do not reach the game while it is open.</summary>
	private bool MessageBoxOpen()
	{
		if (AVMsgBox.Message == null)
		{
			return false;
		}
		m_Out.WriteLine("a message box is open (answer yes|no): " + AVMsgBox.Title);
		return true;
	}

	/// <summary>What NGUI's camera does when a shown object is tapped: press, release, click.</summary>
	private void Tap(string name)
	{
		GameObject target = Find(name);
		if (target == null)
		{
			m_Out.WriteLine("nothing called '" + name + "' is on screen");
			return;
		}
		target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		Frames(1);
	}

	private void Slide(string name, float value)
	{
		GameObject target = Find(name);
		UISlider slider = target == null ? null : target.GetComponent<UISlider>();
		if (slider == null)
		{
			m_Out.WriteLine("no slider called '" + name + "' is on screen");
			return;
		}
		slider.sliderValue = value;
		Frames(1);
	}

	private void Answer(AVMsgBoxResponse response)
	{
		if (AVMsgBox.Message == null)
		{
			m_Out.WriteLine("no message box is open");
			return;
		}
		AVMsgBox.Answer(response);
		Frames(1);
	}

	/// <summary>A finger put down mid-screen, moved a third of the screen and lifted, one frame each.</summary>
	private void Swipe(string direction)
	{
		Vector2 move = new Vector2(0f, -Screen.height / 3f);
		switch (direction)
		{
			case "left": move = new Vector2(-Screen.width / 3f, 0f); break;
			case "right": move = new Vector2(Screen.width / 3f, 0f); break;
			case "up": move = new Vector2(0f, Screen.height / 3f); break;
		}
		Vector2 start = new Vector2(Screen.width / 2f, Screen.height / 2f);
		Touch(start, Vector2.zero, TouchPhase.Began, 1);
		Touch(start + move, move, TouchPhase.Moved, 1);
		Touch(start + move, Vector2.zero, TouchPhase.Ended, 1);
	}

	private void DoubleTap()
	{
		Vector2 at = new Vector2(Screen.width / 2f, Screen.height / 2f);
		Touch(at, Vector2.zero, TouchPhase.Began, 1);
		Touch(at, Vector2.zero, TouchPhase.Ended, 1);
		Touch(at, Vector2.zero, TouchPhase.Began, 2);
		Touch(at, Vector2.zero, TouchPhase.Ended, 2);
	}

	private void Touch(Vector2 position, Vector2 delta, TouchPhase phase, int tapCount)
	{
		Touch touch = new Touch();
		touch.fingerId = 0;
		touch.position = position;
		touch.deltaPosition = delta;
		touch.phase = phase;
		touch.tapCount = tapCount;
		Input.SetTouches(touch);
		Frames(1);
	}

	/// <summary>The shown object called name: in an open dialog first, then the top menu, then anywhere shown.</summary>
	private GameObject Find(string name)
	{
		List<GameObject> places = new List<GameObject>();
		foreach (GameObject dialog in Dialogs())
		{
			places.Add(dialog);
		}
		IMenu top = TopMenu();
		if (top != null)
		{
			places.Add(top.gameObject);
		}
		foreach (GameObject place in places)
		{
			foreach (Transform t in place.GetComponentsInChildren<Transform>(true))
			{
				if (t.name == name && t.gameObject.activeInHierarchy)
				{
					return t.gameObject;
				}
			}
		}
		foreach (GameObject go in Player.Objects)
		{
			if (go.name == name && go.activeInHierarchy)
			{
				return go;
			}
		}
		return null;
	}

	private static IMenu TopMenu()
	{
		if (NMenuManager.Manager == null || NMenuManager.Manager.MenuStack.Count == 0)
		{
			return null;
		}
		return NMenuManager.Manager.MenuStack.Peek();
	}

	private static List<GameObject> Dialogs()
	{
		List<GameObject> dialogs = new List<GameObject>();
		if (NMenuManager.Manager != null)
		{
			foreach (IDialog dialog in NMenuManager.Manager.OpenDialogs)
			{
				dialogs.Add(dialog.gameObject);
			}
		}
		return dialogs;
	}

	/// <summary>The screen as text: menus, dialogs, message box, what the top screen shows, and the run.</summary>
	public void Show()
	{
		IMenu top = TopMenu();
		if (top == null)
		{
			m_Out.WriteLine("scene " + Player.Scene + ", no menu");
			ShowParts(null);
		}
		else
		{
			List<string> stack = new List<string>();
			foreach (IMenu menu in NMenuManager.Manager.MenuStack)
			{
				stack.Add(menu.ToString());
			}
			m_Out.WriteLine("menus: " + string.Join(" < ", stack.ToArray()));
			ShowParts(top.gameObject);
			// the coins, gems and mission panels the manager shows over the menus, and the web build's branding
			ShowParts(NMenuManager.Manager.gameObject);
			if (NMenuManager.Manager.m_WebBrandingMenu.IsPanelShowing())
			{
				ShowParts(NMenuManager.Manager.m_WebBrandingMenu.gameObject);
			}
		}
		foreach (GameObject dialog in Dialogs())
		{
			m_Out.WriteLine("dialog: " + dialog.GetComponent<IDialog>().GetType().Name);
			ShowParts(dialog);
		}
		if (AVMsgBox.Message != null)
		{
			m_Out.WriteLine("message box: " + AVMsgBox.Title + ": " + AVMsgBox.Message.Replace(Environment.NewLine, " ") + " (answer yes|no)");
		}
		if (top != null && NMenuManager.Manager.MenuStack.Contains(NMenuManager.Manager.m_PlayMenu))
		{
			m_Out.WriteLine("run: distance " + GameData.DistanceThisRun + ", score " + (int)GameData.ScoreThisRun + ", coins " + GameData.CoinsCollectedOnRun
				+ ", gems " + GameData.GemsToSpend + ", multiplier x" + GameData.GetCurrentInGameMultiplier());
			ShowStreet();
		}
	}

	/// <summary>What the player sees of the street: the cell Gran is on (how far along) and the next ones, where the punks
	/// still ahead stand across them, and where Gran is across the street (- left, + right of the middle).</summary>
	private void ShowStreet()
	{
		List<string> cells = new List<string>();
		stCell cell = GameData.PlayerCurrentCell;
		GamePlayer player = (GamePlayer)UnityEngine.Object.FindObjectOfType(typeof(GamePlayer));
		Transform gran = (Transform)typeof(GamePlayer).GetField("PlayerTransform", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(player);
		ChavManager chavs = (ChavManager)UnityEngine.Object.FindObjectOfType(typeof(ChavManager));
		for (int i = 0; i < 4 && cell != null; i++)
		{
			stCell before = cell.GetNeighbour();
			string text = cell.CellType.ToString();
			if (cell.CellDirectionSecondary != enCellDir.None)
			{
				text = "Junction";
			}
			else if (before != null && before.CellDirection != cell.CellDirection)
			{
				text = ((int)cell.CellDirection - (int)before.CellDirection + 4) % 4 == 1 ? "Corner right" : "Corner left";
			}
			if (cell.PowerUp != null)
			{
				text += " with " + cell.PowerUp.type;
			}
			if (i == 0)
			{
				text += " " + (int)(Mathf.Clamp01(GameData.PlayerTimer) * 100) + "%";
			}
			string punks = string.Empty;
			foreach (Chav chav in chavs.Chavs)
			{
				Vector3 offset = chav.Position - cell.CellPosition;
				if (gran != null && chav.ChavActive && !chav.Smashed && offset.x >= -3f && offset.x < 3f && offset.z >= -3f && offset.z < 3f
					&& Vector3.Dot(chav.Position - gran.position, Forward(cell.CellDirection)) > -0.1f)
				{
					punks += " " + Across(chav.Position, cell);
				}
			}
			if (punks.Length > 0)
			{
				text += " punks" + punks;
			}
			cells.Add(text);
			cell = Ahead(cell);
		}
		m_Out.WriteLine("  street: " + string.Join(", ", cells.ToArray()));
		if (gran != null && GameData.PlayerCurrentCell != null)
		{
			m_Out.WriteLine("  across: Gran " + Across(gran.position, GameData.PlayerCurrentCell) + " (- left, + right)");
		}
	}

	/// <summary>How far position stands to the right of the middle of cell's street, signed.</summary>
	private static string Across(Vector3 position, stCell cell)
	{
		Vector3 forward = Forward(cell.CellDirection);
		float right = Vector3.Dot(position - cell.CellPosition, new Vector3(forward.z, 0f, -forward.x));
		return right.ToString("+0.00;-0.00;0.00", CultureInfo.InvariantCulture);
	}

	private static Vector3 Forward(enCellDir direction)
	{
		switch (direction)
		{
			case enCellDir.East: return Vector3.right;
			case enCellDir.South: return Vector3.back;
			case enCellDir.West: return Vector3.left;
		}
		return Vector3.forward;
	}

	private static stCell Ahead(stCell cell)
	{
		switch (cell.CellDirection)
		{
			case enCellDir.North: return cell.NeighbourN;
			case enCellDir.East: return cell.NeighbourE;
			case enCellDir.South: return cell.NeighbourS;
			case enCellDir.West: return cell.NeighbourW;
		}
		return null;
	}

	/// <summary>The active labels (name and text), buttons, sliders, bars and named sprites under place, or anywhere when place is null.</summary>
	private void ShowParts(GameObject place)
	{
		List<string> buttons = new List<string>();
		foreach (Component part in Parts(place))
		{
			if (!part.gameObject.activeInHierarchy)
			{
				continue;
			}
			if (part is UILabel)
			{
				m_Out.WriteLine("  label " + part.name + ": " + ((UILabel)part).text.Replace("\n", " ").Replace("\r", string.Empty));
			}
			else if (part is UISlider)
			{
				m_Out.WriteLine("  slider " + part.name + ": " + ((UISlider)part).sliderValue.ToString("0.00", CultureInfo.InvariantCulture));
			}
			else if (part is UIFilledSprite)
			{
				m_Out.WriteLine("  bar " + part.name + ": " + ((UIFilledSprite)part).fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
			}
			else if (part is UISprite && !string.IsNullOrEmpty(((UISprite)part).spriteName))
			{
				m_Out.WriteLine("  sprite " + part.name + ": " + ((UISprite)part).spriteName);
			}
			else if ((part is ButtonEventHandler || part is ButtonHandler) && !buttons.Contains(part.name))
			{
				buttons.Add(part.name);
			}
		}
		if (buttons.Count > 0)
		{
			m_Out.WriteLine("  buttons: " + string.Join(", ", buttons.ToArray()));
		}
	}

	private static List<Component> Parts(GameObject place)
	{
		List<Component> parts = new List<Component>();
		if (place != null)
		{
			parts.AddRange(place.GetComponentsInChildren<Component>(true));
			return parts;
		}
		foreach (GameObject go in Player.Objects)
		{
			parts.AddRange(go.GetComponents<Component>());
		}
		return parts;
	}
}
