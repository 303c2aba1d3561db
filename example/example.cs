// The start: does the engine's part and no more. It builds the scene objects that the Unity
// inspector would wire, sets the tuning an inspector would, runs Start and the frames through the
// Unity stand-in in stubs/, and turns typed commands into a player's button presses.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class example
{
	public const float frame = 0.1f;
	public mainGameScript game;
	public Button[] factors = new Button[7];
	public GameObject bonusBox;
	public Button tapButton;
	public Button placeButton;
	
	public example(bool mapEditor)
	{
		Engine.Clear();
		game = new GameObject("mainGame").AddComponent<mainGameScript>();
		game.gameObject.AddComponent<AudioSource>();
		mainGameScript.uigame ui = game.gameUI = new mainGameScript.uigame();
		mainGameScript.gmSet tuning = game.gameSettings = new mainGameScript.gmSet();
		GameObject gameplay = ui.gameplayGroup = new GameObject("gameplayGroup");
		ui.money = Make<Text>("money", null);
		ui.bonusLabel = Make<Text>("bonusLabel", null);
		ui.infoGames = Make<Text>("infoGames", null);
		tapButton = Make<Button>("tap", gameplay);
		
		// Building buttons, each with its label and, from the second on, the cover of a locked kind.
		string[] names = { "Casetta", "Negozio", "Ristorante", "Fabbrica", "Banca", "Grattacielo", "Torre" };
		int[] prices = { 10, 60, 300, 1500, 6000, 25000, 100000 };
		float[] powers = { 0.5f, 2, 8, 30, 100, 350, 1200 };
		mainGameScript.mapedit map = game.mapEditor = new mainGameScript.mapedit { enabled = mapEditor };
		map.objectDatabase = new GameObject[7];
		map.corrispectiveCamDistance = new float[7];
		map.corrispectiveCamHeight = new float[7];
		for (int i = 0; i < 7; i++)
		{
			string n = (i + 1).ToString();
			factors[i] = Make<Button>("factor" + n, gameplay);
			Make<Text>("Text", factors[i].gameObject);
			if (i > 0)
			{
				factors[i].interactable = false;
				new GameObject("cover").transform.parent = factors[i].transform;
				Inspect(tuning, "minFactor" + i + "ForNext", 3);
			}
			Inspect(ui, "factor" + n, factors[i]);
			Inspect(ui, "nameFactor" + n, names[i]);
			Inspect(tuning, "priceFactor" + n, prices[i]);
			Inspect(tuning, "powerFactor" + n, powers[i]);
			map.objectDatabase[i] = Make<Renderer>(names[i], null).gameObject;
			map.corrispectiveCamDistance[i] = 5 + i;
			map.corrispectiveCamHeight[i] = 3 + i;
		}
		
		ui.clickBonusButton = Make<Button>("clickBonusButton", gameplay);
		bonusBox = new GameObject("bonusBox");
		bonusBox.SetActive(false);
		ui.clickBonusLabel = Make<Text>("clickBonusLabel", bonusBox);
		ui.giftButton = Make<Button>("giftButton", gameplay);
		ui.giftButton.interactable = false;
		Make<Text>("Text", ui.giftButton.gameObject);
		ui.powerUpWindow = Make<Button>("powerUpWindow", null);
		ui.powerUpWindow.gameObject.AddComponent<RectTransform>().sizeDelta = new Vector2(10, 10);
		ui.powerUpWindow.gameObject.SetActive(false);
		ui.msgBox = new GameObject("msgBox");
		ui.msgBox.SetActive(false);
		ui.msgBoxLabel = Make<Text>("msgBoxLabel", ui.msgBox);
		game.audioSettings = new mainGameScript.fxset { powerUp = new AudioClip { name = "powerUp" }, fingerUnlock = new AudioClip { name = "fingerUnlock" }, giftUnlock = new AudioClip { name = "giftUnlock" }, buyFactor = new AudioClip { name = "buyFactor" } };
		
		// Map editor: the anchor the new building follows, its buttons and the camera on the anchor.
		map.mainAnchor = new GameObject("mainAnchor").transform;
		map.mapGroupUI = new GameObject("mapGroupUI");
		map.mapGroupUI.SetActive(false);
		map.moveUp = Make<Button>("moveUp", map.mapGroupUI);
		map.moveDown = Make<Button>("moveDown", map.mapGroupUI);
		map.moveLeft = Make<Button>("moveLeft", map.mapGroupUI);
		map.moveRight = Make<Button>("moveRight", map.mapGroupUI);
		placeButton = Make<Button>("place", map.mapGroupUI);
		Make<Camera>("Main Camera", null).gameObject.AddComponent<cameraScript>().target = map.mainAnchor;
		
		Engine.Frame(frame);
	}
	
	public static void Main(string[] args)
	{
		example scene = new example(args.Contains("--map"));
		Console.Write(scene.Show());
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			Console.Write(scene.Command(line));
		}
	}
	
	/// <summary>
	/// Carries out one typed command, runs the frames it takes (one, or those of wait SECONDS) and
	/// returns what the player then sees.
	/// </summary>
	public string Command(string line)
	{
		string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		mainGameScript.mapedit map = game.mapEditor;
		float seconds = 0;
		int n = 0;
		switch (word.FirstOrDefault())
		{
			case "tap": Press(tapButton, game.ManualClick); break;
			case "buy" when word.Length > 1 && int.TryParse(word[1], out n) && n >= 1 && n <= 7: Press(factors[n - 1], () => game.BuyFactor(n)); break;
			case "bonus": Press(game.gameUI.clickBonusButton, () => { game.MsgBoxClickBonus(); bonusBox.SetActive(true); }); break;
			case "yes" when bonusBox.activeSelf: game.BuyClickBonus(); bonusBox.SetActive(false); break;
			case "gift": Press(game.gameUI.giftButton, () => { game.GiveMeGift(); game.gameUI.msgBox.SetActive(true); }); break;
			case "ok":
				game.gameUI.msgBox.SetActive(false);
				bonusBox.SetActive(false);
				game.gameUI.powerUpWindow.gameObject.SetActive(false);
				game.RestorePowerUpSize();
				break;
			case "up": Press(map.moveUp, () => game.MoveObject("Up")); break;
			case "down": Press(map.moveDown, () => game.MoveObject("Down")); break;
			case "left": Press(map.moveLeft, () => game.MoveObject("Left")); break;
			case "right": Press(map.moveRight, () => game.MoveObject("Right")); break;
			case "place": Press(placeButton, game.SetObject); break;
			case "wait" when word.Length > 1 && float.TryParse(word[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds): break;
			default: return "Comandi: tap, buy N (1-7), bonus, yes, gift, ok, up, down, left, right, place, wait SECONDI, quit\n";
		}
		for (int i = Math.Max(1, (int)Math.Round(seconds / frame)); i > 0; i--)
		{
			Engine.Frame(frame);
		}
		return Show();
	}
	
	/// <summary>
	/// What a player would see: the visible labels, the buttons that are on and, with the map editor
	/// on, the buildings on the map with their positions and colours.
	/// </summary>
	public string Show()
	{
		StringBuilder screen = new StringBuilder();
		foreach (Text label in Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Text>()).Where(t => t != null && t.text != string.Empty))
		{
			string owner = label.name == "Text" ? label.transform.parent.name : label.name;
			screen.AppendLine(owner + ": " + Regex.Replace(label.text, "<[^>]*>", "").Replace("\n", " - "));
		}
		screen.AppendLine("Pulsanti attivi: " + string.Join(", ", Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Button>()).Where(b => b != null && b.IsInteractable()).Select(b => b.name)));
		for (int i = 1; game.mapEditor.enabled && i <= game.mapEditor.currentObjectID; i++)
		{
			GameObject building = game.mapEditor.instancedObject[i];
			Vector3 at = building.transform.position;
			Color tint = building.GetComponent<Renderer>().material.color;
			string colour = tint.r == 1 && tint.g == 1 ? "bianco" : tint.g == 1 ? "verde" : "rosso";
			screen.AppendLine(string.Format(CultureInfo.InvariantCulture, "Mappa: {0} ({1:F1}, {2:F1}, {3:F1}) {4}", building.name.Replace("(Clone)", ""), at.x, at.y, at.z, colour));
		}
		return screen.AppendLine().ToString();
	}
	
	private static void Press(Button button, Action action)
	{
		if (button.IsInteractable() && button.gameObject.activeInHierarchy) action();
	}
	
	private static T Make<T>(string name, GameObject parent) where T : Component, new()
	{
		GameObject made = new GameObject(name);
		made.transform.parent = parent == null ? null : parent.transform;
		return made.AddComponent<T>();
	}
	
	// Sets a field by its name, as the inspector does for the numbered ones.
	private static void Inspect(object target, string field, object value)
	{
		target.GetType().GetField(field).SetValue(target, value);
	}
}
