/*
 * Runs an incremental money game on one Unity component: seven buyable income sources, a doubling
 * tap bonus, a timed random gift and an optional placement editor that spawns one map object per
 * purchase. Each frame, Update adds passive income, refreshes labels and unlocks, runs the gift
 * timer, counts toward the next autosave and keeps any object being placed on its anchor. UI
 * buttons call ManualClick, BuyFactor, BuyClickBonus, GiveMeGift, MoveObject and SetObject, which
 * all change the shared gameSettings and mapEditor state. Progress is read from and written to INI
 * files under Application.persistentDataPath, and Start loads it before any label is built.
 */
using UnityEngine;
using UnityEngine.UI;

public class mainGameScript : MonoBehaviour
{
	/// <summary>
	/// Scene references for the gameplay screen. Each factor button must have children named "Text"
	/// and, for factors 2 to 7, "cover", because the code finds them by the path button name plus
	/// "/Text" or "/cover". The nameFactor strings are the titles shown in those labels.
	/// </summary>
	[System.Serializable]
	public class uigame
	{
		public Text money;
		public Button factor1;
		public Button factor2;
		public Button factor3;
		public Button factor4;
		public Button factor5;
		public Button factor6;
		public Button factor7;
		public string nameFactor1;
		public string nameFactor2;
		public string nameFactor3;
		public string nameFactor4;
		public string nameFactor5;
		public string nameFactor6;
		public string nameFactor7;
		
		[Space(10)]
		public Button clickBonusButton;
		public Text clickBonusLabel;
		public Text bonusLabel;
		public Button powerUpWindow;
		public Text infoGames; 
		public Button giftButton;
		public GameObject msgBox;
		public Text msgBoxLabel;
		public GameObject gameplayGroup;
	}
	
	/// <summary>
	/// Economy state and tuning. totalClick is the player's money. currentFactorN is how many units
	/// of source N are owned, priceFactorN is its fixed cost, which no code raises, and
	/// powerFactorN is the money per second that each unit earns. minFactorNForNext is how many
	/// units of source N unlock source N+1.
	/// </summary>
	[System.Serializable]
	public class gmSet
	{
		public float totalClick;
		[Space(10)]
		public int minFactor1ForNext;
		public int minFactor2ForNext;
		public int minFactor3ForNext;
		public int minFactor4ForNext;
		public int minFactor5ForNext;
		public int minFactor6ForNext;
		
		[Space(20)]
		public int currentFactor1;
		public int priceFactor1;
		public float powerFactor1;
		
		[Space(20)]
		public int currentFactor2;
		public int priceFactor2;
		public float powerFactor2;
		
		[Space(20)]
		public int currentFactor3;
		public int priceFactor3;
		public float powerFactor3;
		
		[Space(20)]
		public int currentFactor4;
		public int priceFactor4;
		public float powerFactor4;
		
		[Space(20)]
		public int currentFactor5;
		public int priceFactor5;
		public float powerFactor5;
		
		[Space(20)]
		public int currentFactor6;
		public int priceFactor6;
		public float powerFactor6;
		
		[Space(20)]
		public int currentFactor7;
		public int priceFactor7;
		public float powerFactor7;
		
		/// <summary>
		/// Money added per tap. Buying the bonus doubles it, so it takes the values 1, 2, 4 and so
		/// on, and LoadPlayerData overwrites it from the save.
		/// </summary>
		public int powerClick = 1;
		/// <summary>
		/// Base price of the tap bonus. The real price is priceClick * powerClick, so with 500 the
		/// buys cost 500, 1000, 2000 and so on.
		/// </summary>
		public int priceClick = 500;
		/// <summary>
		/// Seconds the gift button stays idle before it opens, counted by UpdateGift only while the
		/// player is not placing an object.
		/// </summary>
		public float giftTimeInterval = 360;
		/// <summary>
		/// Most units of any one source; buying stops and the label turns red when a count reaches
		/// it.
		/// </summary>
		public int factorLimit = 100;
		/// <summary>
		/// With powerClick starting at 1 and 1024 here, ten doublings are allowed: the last buy is
		/// made at 512 and gives 1024.
		/// </summary>
		public int clickBonusLimit = 1024;
		
		/// <summary>
		/// Seconds between autosaves of the player data.
		/// </summary>
		public float timeAutoSave = 30;
	}
	/// <summary>
	/// Clips played through this object's AudioSource. One source is shared, so each new clip
	/// replaces the one before it.
	/// </summary>
	[System.Serializable]
	public class fxset
	{
		public AudioClip powerUp;
		public AudioClip fingerUnlock;
		public AudioClip giftUnlock;
		public AudioClip buyFactor;
	}
	
	/// <summary>
	/// Optional placement editor. When enabled, each purchase spawns the model for that source and
	/// switches to a screen where the player moves and places it.
	/// </summary>
	[System.Serializable]
	public class mapedit
	{
		public bool enabled;
		/// <summary>
		/// Number of placed objects and the index of the one being placed. Slots start at 1, so
		/// instancedObject[0] stays null.
		/// </summary>
		public int currentObjectID;
		/// <summary>
		/// True while a new object follows the anchor. While it is true the gift timer is paused
		/// and SetObject may place the object.
		/// </summary>
		public bool editMode;
		/// <summary>
		/// Point moved by MoveObject. UpdateMapEditor copies its position onto the object being
		/// placed.
		/// </summary>
		public Transform mainAnchor;
		public GameObject mapGroupUI;
		
		[Space(10)]
		public Button moveUp;
		public Button moveDown;
		public Button moveLeft;
		public Button moveRight;
		
		[Space(10)]
		public GameObject[] objectDatabase;
		/// <summary>
		/// Parallel to objectDatabase: CreateObject reads both camera arrays with the same index,
		/// so they need at least as many entries.
		/// </summary>
		public float[] corrispectiveCamDistance;
		public float[] corrispectiveCamHeight;
		
		[Space(10)]
		public GameObject[] instancedObject;
		public bool canStay = true;
	}
	
	public uigame gameUI;
	public gmSet gameSettings;
	public fxset audioSettings;
	public mapedit mapEditor;
	/// <summary>
	/// Total income per second, rebuilt each frame by UpdateStatus for the money label and the
	/// first two tip messages.
	/// </summary>
	private float clickPerSecond;
	/// <summary>
	/// Latch for the tip text: once a tip is shown no other tip replaces it until BuyFactor sets
	/// this back to false.
	/// </summary>
	private bool gameMsg;
	/// <summary>
	/// Seconds the gift button has spent closed. It grows only while timeLeft is zero.
	/// </summary>
	private float giftTime;
	/// <summary>
	/// Seconds left in the open gift window. Zero means closed.
	/// </summary>
	private float timeLeft;
	/// <summary>
	/// Seconds since the last autosave.
	/// </summary>
	private float tickAutoSave;
	/// <summary>
	/// Database index of the object being placed, kept so SetObject can pass it to SaveMapData.
	/// </summary>
	private int lastObjID;
	
	
	/// <summary>
	/// Save data must be loaded first because the labels below show the loaded counts. The map
	/// array must exist before LoadMapData writes into it.
	/// </summary>
	void Start ()
	{
		LoadPlayerData();
		if (mapEditor.enabled == true)
		{
			mapEditor.instancedObject = new GameObject[1024];
			LoadMapData();
		}
		
		// Each label shows the source name on one line and, smaller, the owned count and price. It
		// uses Unity rich-text tags, so the Text component needs rich text on.
		GameObject.Find(gameUI.factor1.name + "/Text").GetComponent<Text>().text = "<b><color=#e8eacd>" + gameUI.nameFactor1 + "</color></b>\n<size=35>" + gameSettings.currentFactor1.ToString() + " | <color=#00ff00ff>" + gameSettings.priceFactor1.ToString() + " €</color></size>";
		GameObject.Find(gameUI.factor2.name + "/Text").GetComponent<Text>().text = "<b><color=#e8eacd>" + gameUI.nameFactor2 + "</color></b>\n<size=35>" + gameSettings.currentFactor2.ToString() + " | <color=#00ff00ff>" + gameSettings.priceFactor2.ToString() + " €</color></size>";
		GameObject.Find(gameUI.factor3.name + "/Text").GetComponent<Text>().text = "<b><color=#e8eacd>" + gameUI.nameFactor3 + "</color></b>\n<size=35>" + gameSettings.currentFactor3.ToString() + " | <color=#00ff00ff>" + gameSettings.priceFactor3.ToString() + " €</color></size>";
		GameObject.Find(gameUI.factor4.name + "/Text").GetComponent<Text>().text = "<b><color=#e8eacd>" + gameUI.nameFactor4 + "</color></b>\n<size=35>" + gameSettings.currentFactor4.ToString() + " | <color=#00ff00ff>" + gameSettings.priceFactor4.ToString() + " €</color></size>";
		GameObject.Find(gameUI.factor5.name + "/Text").GetComponent<Text>().text = "<b><color=#e8eacd>" + gameUI.nameFactor5 + "</color></b>\n<size=35>" + gameSettings.currentFactor5.ToString() + " | <color=#00ff00ff>" + gameSettings.priceFactor5.ToString() + " €</color></size>";
		GameObject.Find(gameUI.factor6.name + "/Text").GetComponent<Text>().text = "<b><color=#e8eacd>" + gameUI.nameFactor6 + "</color></b>\n<size=35>" + gameSettings.currentFactor6.ToString() + " | <color=#00ff00ff>" + gameSettings.priceFactor6.ToString() + " €</color></size>";
		GameObject.Find(gameUI.factor7.name + "/Text").GetComponent<Text>().text = "<b><color=#e8eacd>" + gameUI.nameFactor7 + "</color></b>\n<size=35>" + gameSettings.currentFactor7.ToString() + " | <color=#00ff00ff>" + gameSettings.priceFactor7.ToString() + " €</color></size>";
		// The tap bonus label shows only the current multiplier.
		gameUI.bonusLabel.text = gameSettings.powerClick.ToString();
	}
	
	/// <summary>
	/// FactorWork runs before UpdateStatus, so the money label already includes this frame's
	/// income. The gift timer is skipped while an object is being placed, so a gift cannot open
	/// during placement.
	/// </summary>
	void Update ()
	{
		FactorWork();
		UpdateStatus();
		AnimationStatus();
		if (mapEditor.editMode == false) UpdateGift();
		AutoSaveSystem();
		if (mapEditor.enabled == true) UpdateMapEditor();
	}
	
	/// <summary>
	/// Two-phase cycle. While closed, giftTime grows; when it reaches giftTimeInterval the button
	/// opens for a 10 second countdown. When the countdown ends the button closes and counting
	/// starts again. With an interval of 360, a gift is offered after 360 closed seconds and stays
	/// open 10 seconds.
	/// </summary>
	void UpdateGift()
	{
		// timeLeft is set back to exactly 0 when a window closes, so this check stops the window
		// from reopening while it is still open.
		if (giftTime >= gameSettings.giftTimeInterval && timeLeft == 0)
		{
			timeLeft = 10;
			gameUI.giftButton.interactable = true;
			transform.GetComponent<AudioSource>().clip = audioSettings.giftUnlock;
			transform.GetComponent<AudioSource>().Play();
			// Clearing the counter here means the closed time starts again only after this window
			// ends.
			giftTime = 0;
		}
		
		if (timeLeft > 0)
		{
			timeLeft -= Time.deltaTime;
			// "F0" rounds the remaining seconds, so 9.6 shows as 10.
			GameObject.Find(gameUI.giftButton.name + "/Text").GetComponent<Text>().text = timeLeft.ToString("F0");
		}
		else if (timeLeft <= 0)
		{
			GameObject.Find(gameUI.giftButton.name + "/Text").GetComponent<Text>().text = string.Empty;
			gameUI.giftButton.interactable = false;
			// Clamps the small negative overshoot from the last subtraction, so the zero check at
			// the top can pass again.
			timeLeft = 0;
			giftTime += Time.deltaTime;
		}
	}
	
	/// <summary>
	/// Each frame: rebuilds income and the money label, enables or disables the tap bonus, picks at
	/// most one tip message, and opens the next source once the previous one has enough units.
	/// </summary>
	void UpdateStatus()
	{
		// Same sum that FactorWork adds, but not multiplied by frame time. With powerFactor1 = 0.5
		// and three units, source 1 adds 1.5 per second.
		clickPerSecond = (gameSettings.powerFactor1 * gameSettings.currentFactor1) + (gameSettings.powerFactor2 * gameSettings.currentFactor2) + (gameSettings.powerFactor3 * gameSettings.currentFactor3) + (gameSettings.powerFactor4 * gameSettings.currentFactor4) + (gameSettings.powerFactor5 * gameSettings.currentFactor5) + (gameSettings.powerFactor6 * gameSettings.currentFactor6) + (gameSettings.powerFactor7 * gameSettings.currentFactor7);
		gameUI.money.text = gameSettings.totalClick.ToString("F1") + " €\n<size=30>Profitto al secondo: " + clickPerSecond.ToString("F2") + " €</size>";
		
		// Affordable and below the cap. With priceClick 500 and powerClick 4 the button turns on
		// at 2000 money.
		if (gameSettings.totalClick >= (gameSettings.priceClick * gameSettings.powerClick) && gameSettings.powerClick < gameSettings.clickBonusLimit)
		{
			// The unlock sound plays only when the button changes from off to on, not on every
			// frame it stays on.
			if (gameUI.clickBonusButton.IsInteractable() == false)
			{
				transform.GetComponent<AudioSource>().clip = audioSettings.fingerUnlock;
				transform.GetComponent<AudioSource>().Play();
			}
			
			gameUI.clickBonusButton.interactable = true;
		}
		else if (gameSettings.totalClick < (gameSettings.priceClick * gameSettings.powerClick) || gameSettings.powerClick >= gameSettings.clickBonusLimit)
		{
			gameUI.clickBonusButton.interactable = false;
		}
		
		// Popup games messages
		if (clickPerSecond >= 0.1f && clickPerSecond < 1.5f && gameMsg == false)
		{
			gameMsg = true;
			gameUI.infoGames.text = "Hai appena messo su la tua prima costruzione. Che l'impero abbia inizio!";
		}
		
		if (clickPerSecond >= 1.5 && clickPerSecond < 3f && gameMsg == false)
		{
			gameMsg = true;
			gameUI.infoGames.text = "Cominci a prenderci gusto vero?";
		}
		
		if (gameSettings.currentFactor1 == 5 && gameMsg == false)
		{
			gameMsg = true;
			gameUI.infoGames.text = "I soldi cominciano a girare e anche rapidamente!";
		}
		
		if (gameSettings.currentFactor2 == 1  && gameMsg == false)
		{
			gameMsg = true;
			gameUI.infoGames.text = "la cittadinanza sta osservando il tuo cantiere. molto presto si parlera' di te.";
		}
		
		if (gameSettings.currentFactor2 == 5  && gameMsg == false)
		{
			gameMsg = true;
			gameUI.infoGames.text = "il cantiere si espande e i soldi? volano!";
		}
		
		if (gameSettings.currentFactor3 == 1 && gameMsg == false)
		{
			gameMsg = true;
			gameUI.infoGames.text = "espropriazione delle case del vicinato. fate spazio alla nuova azienda!";
		}
		
		if (gameSettings.powerClick == 2 && gameMsg == false)
		{
			gameMsg = true;
			gameUI.infoGames.text = "ogni tocco vale il doppio...e' ora di far lavorare quel dito!";
		}
		
		if (gameSettings.powerClick == 4 && gameMsg == false)
		{
			gameMsg = true;
			gameUI.infoGames.text = "hai potenziato ulteriormente i tuoi click. dacci dentro!";
		}
		
		if (gameSettings.powerClick == 8 && gameMsg == false)
		{
			gameMsg = true;
			gameUI.infoGames.text = "usura quel dito, usuralo!";
		}
		
		if (gameSettings.currentFactor4 == 1 && gameMsg == false)
		{
			gameMsg = true;
			gameUI.infoGames.text = "tutti i giornali parlano di un impero in fase di espansione.";
		}
		
		if (gameSettings.currentFactor5 == 1 && gameMsg == false)
		{
			gameMsg = true;
			gameUI.infoGames.text = "il lavoro non si ferma! le tv locali ti offrono un servizio in esclusiva!";
		}
		
		if (gameSettings.currentFactor6 == 1 && gameMsg == false)
		{
			gameMsg = true;
			gameUI.infoGames.text = "hanno innalzato una statua in tuo onore. l'economia dipende da te!";
		}
		
		if (gameSettings.currentFactor7 == 1 && gameMsg == false)
		{
			gameMsg = true;
			gameUI.infoGames.text = "guardare dall'alto verso il basso non e' mai stato cosi' bello!";
		}
		
		// Opens the next source once enough units of this one are owned. Interactability is set
		// again every frame, so the button goes off when its own count reaches factorLimit.
		if (gameSettings.currentFactor1 >= gameSettings.minFactor1ForNext)
		{
			gameUI.factor2.interactable = gameSettings.currentFactor2 < gameSettings.factorLimit;
			// GameObject.Find only returns active objects, so once the cover is hidden this
			// returns null. The reveal popup and sound then run only on the first frame the
			// threshold holds.
			if (GameObject.Find(gameUI.factor2.name + "/cover") != null) 
			{
				GameObject.Find(gameUI.factor2.name + "/cover").gameObject.SetActive(false);
				gameUI.powerUpWindow.gameObject.SetActive(true);
				transform.GetComponent<AudioSource>().clip = audioSettings.powerUp;
				transform.GetComponent<AudioSource>().Play();
			}
		}
		
		if (gameSettings.currentFactor2 >= gameSettings.minFactor2ForNext)
		{
			gameUI.factor3.interactable = gameSettings.currentFactor3 < gameSettings.factorLimit;
			if (GameObject.Find(gameUI.factor3.name + "/cover") != null)
			{ 
				GameObject.Find(gameUI.factor3.name + "/cover").gameObject.SetActive(false);
				gameUI.powerUpWindow.gameObject.SetActive(true);
				transform.GetComponent<AudioSource>().clip = audioSettings.powerUp;
				transform.GetComponent<AudioSource>().Play();
			}
		}
		
		if (gameSettings.currentFactor3 >= gameSettings.minFactor3ForNext)
		{
			gameUI.factor4.interactable = gameSettings.currentFactor4 < gameSettings.factorLimit;
			if (GameObject.Find(gameUI.factor4.name + "/cover") != null)
			{
				GameObject.Find(gameUI.factor4.name + "/cover").gameObject.SetActive(false);
				gameUI.powerUpWindow.gameObject.SetActive(true);
				transform.GetComponent<AudioSource>().clip = audioSettings.powerUp;
				transform.GetComponent<AudioSource>().Play();
			}
		}
		
		if (gameSettings.currentFactor4 >= gameSettings.minFactor4ForNext)
		{
			gameUI.factor5.interactable = gameSettings.currentFactor5 < gameSettings.factorLimit;
			if (GameObject.Find(gameUI.factor5.name + "/cover") != null)
			{
				GameObject.Find(gameUI.factor5.name + "/cover").gameObject.SetActive(false);
				gameUI.powerUpWindow.gameObject.SetActive(true);
				transform.GetComponent<AudioSource>().clip = audioSettings.powerUp;
				transform.GetComponent<AudioSource>().Play();
			}
		}
		
		if (gameSettings.currentFactor5 >= gameSettings.minFactor5ForNext)
		{
			gameUI.factor6.interactable = gameSettings.currentFactor6 < gameSettings.factorLimit;
			if (GameObject.Find(gameUI.factor6.name + "/cover") != null)
			{
				GameObject.Find(gameUI.factor6.name + "/cover").gameObject.SetActive(false);
				gameUI.powerUpWindow.gameObject.SetActive(true);
				transform.GetComponent<AudioSource>().clip = audioSettings.powerUp;
				transform.GetComponent<AudioSource>().Play();
			}
		}
		
		if (gameSettings.currentFactor6 >= gameSettings.minFactor6ForNext)
		{
			gameUI.factor7.interactable = gameSettings.currentFactor7 < gameSettings.factorLimit;
			if (GameObject.Find(gameUI.factor7.name + "/cover") != null)
			{
				GameObject.Find(gameUI.factor7.name + "/cover").gameObject.SetActive(false);
				gameUI.powerUpWindow.gameObject.SetActive(true);
				transform.GetComponent<AudioSource>().clip = audioSettings.powerUp;
				transform.GetComponent<AudioSource>().Play();
			}
		}
	}
	
	/// <summary>
	/// Lerp with 0.5 each frame halves the gap to 500 by 450. From 10 by 10 one frame gives 255 by
	/// 230, so the window grows quickly. The speed depends on frame rate because Time.deltaTime is
	/// not used.
	/// </summary>
	void AnimationStatus()
	{
		if (gameUI.powerUpWindow.gameObject.activeInHierarchy)
		{
			gameUI.powerUpWindow.GetComponent<RectTransform>().sizeDelta = Vector2.Lerp(gameUI.powerUpWindow.GetComponent<RectTransform>().sizeDelta, new Vector2(500,450), 0.5f);
		}
	}
	
	/// <summary>
	/// Resets the popup to 10 by 10, so the next time it is shown it grows again.
	/// </summary>
	public void RestorePowerUpSize()
	{
		gameUI.powerUpWindow.GetComponent<RectTransform>().sizeDelta = new Vector2(10,10);
	}
	
	/// <summary>
	/// One tap adds the current multiplier, for example 8 money when powerClick is 8.
	/// </summary>
	public void ManualClick()
	{
		gameSettings.totalClick += gameSettings.powerClick;
	}
	
	/// <summary>
	/// Passive income scaled by this frame's length. At 0.3 per second and 60 frames per second,
	/// each frame adds about 0.005.
	/// </summary>
	void FactorWork()
	{
		gameSettings.totalClick += ((gameSettings.powerFactor1 * gameSettings.currentFactor1) + (gameSettings.powerFactor2 * gameSettings.currentFactor2) + (gameSettings.powerFactor3 * gameSettings.currentFactor3) + (gameSettings.powerFactor4 * gameSettings.currentFactor4) + (gameSettings.powerFactor5 * gameSettings.currentFactor5) + (gameSettings.powerFactor6 * gameSettings.currentFactor6) + (gameSettings.powerFactor7 * gameSettings.currentFactor7)) * Time.deltaTime;
	}
	
	/// <summary>
	/// Shows the price of the next doubling, using the same priceClick * powerClick formula as
	/// BuyClickBonus.
	/// </summary>
	public void MsgBoxClickBonus()
	{
		gameUI.clickBonusLabel.text = "Bonus Click\n<size=35>Ogni tocco con il dito vale il doppio, vuoi acquistarlo per: " + (gameSettings.priceClick * gameSettings.powerClick).ToString() + "€?</size>";
	}
	
	/// <summary>
	/// Funds are not checked here. UpdateStatus turns the button on only when money covers the
	/// price.
	/// </summary>
	public void BuyClickBonus()
	{
		if (gameSettings.powerClick >= gameSettings.clickBonusLimit)
		{
			gameUI.clickBonusButton.interactable = false;
			return;
		}
		
		// The price uses the multiplier from before the doubling: at powerClick 2 this subtracts
		// 1000 and then sets powerClick to 4.
		gameSettings.totalClick -= (gameSettings.priceClick * gameSettings.powerClick);
		gameSettings.powerClick = gameSettings.powerClick * 2;
		gameUI.bonusLabel.text = gameSettings.powerClick.ToString();
	}
	
	/// <summary>
	/// factorID picks one of seven identical branches. A unit is bought only if the count is below
	/// factorLimit and money covers the price. Then the label is refreshed, and with the editor on
	/// the matching model is spawned for placement. An ID outside 1 to 7 matches no branch.
	/// </summary>
	public void BuyFactor(int factorID)
	{
		if (factorID == 1)
		{
			if (gameSettings.currentFactor1 < (gameSettings.factorLimit))
			{
				if (gameSettings.totalClick >= gameSettings.priceFactor1)
				{
					gameSettings.currentFactor1++;
					gameSettings.totalClick -= gameSettings.priceFactor1;
					
					// Checked after the increment, so the purchase that reaches the limit gets the
					// red sold-out label and disables the button.
					if (gameSettings.currentFactor1 < (gameSettings.factorLimit))
					{
						GameObject.Find(gameUI.factor1.name + "/Text").GetComponent<Text>().text = "<b><color=#e8eacd>" + gameUI.nameFactor1 + "</color></b>\n<size=35>" + gameSettings.currentFactor1.ToString() + " | <color=#00ff00ff>" + gameSettings.priceFactor1.ToString() + " €</color></size>";
					}
					else if (gameSettings.currentFactor1 >= (gameSettings.factorLimit))
					{
						GameObject.Find(gameUI.factor1.name + "/Text").GetComponent<Text>().text = "<b><color=#e8eacd>" + gameUI.nameFactor1 + "</color></b>\n<size=35>" + gameSettings.currentFactor1.ToString() + " | <color=#ff0000ff> Esauriti</color></size>";
						gameUI.factor1.interactable = false;
					}
					
					// avviare map editor
					if (mapEditor.enabled == true)
					{
						// Hides the gameplay UI until SetObject places the new object and brings
						// it back.
						gameUI.gameplayGroup.SetActive(false);
						mapEditor.mapGroupUI.SetActive(true);
						// The model index is factorID - 1, here 0.
						CreateObject(0);
					}
				}
			}
		}
		if (factorID == 2)
		{
			if (gameSettings.currentFactor2 < (gameSettings.factorLimit))
			{
				if (gameSettings.totalClick >= gameSettings.priceFactor2)
				{
					gameSettings.currentFactor2++;
					gameSettings.totalClick -= gameSettings.priceFactor2;
					
					if (gameSettings.currentFactor2 < (gameSettings.factorLimit))
					{
						GameObject.Find(gameUI.factor2.name + "/Text").GetComponent<Text>().text = "<b><color=#e8eacd>" + gameUI.nameFactor2 + "</color></b>\n<size=35>" + gameSettings.currentFactor2.ToString() + " | <color=#00ff00ff>" + gameSettings.priceFactor2.ToString() + " €</color></size>";
					}
					else if (gameSettings.currentFactor2 >= (gameSettings.factorLimit))
					{
						GameObject.Find(gameUI.factor2.name + "/Text").GetComponent<Text>().text = "<b><color=#e8eacd>" + gameUI.nameFactor2 + "</color></b>\n<size=35>" + gameSettings.currentFactor2.ToString() + " | <color=#ff0000ff> Esauriti</color></size>";
						gameUI.factor2.interactable = false;
					}
					
					// avviare map editor
					if (mapEditor.enabled == true)
					{
						gameUI.gameplayGroup.SetActive(false);
						mapEditor.mapGroupUI.SetActive(true);
						CreateObject(1);
					}
				}
			}
		}
		if (factorID == 3)
		{
			if (gameSettings.currentFactor3 < (gameSettings.factorLimit))
			{
				if (gameSettings.totalClick >= gameSettings.priceFactor3)
				{
					gameSettings.currentFactor3++;
					gameSettings.totalClick -= gameSettings.priceFactor3;
					
					if (gameSettings.currentFactor3 < (gameSettings.factorLimit))
					{
						GameObject.Find(gameUI.factor3.name + "/Text").GetComponent<Text>().text = "<b><color=#e8eacd>" + gameUI.nameFactor3 + "</color></b>\n<size=35>" + gameSettings.currentFactor3.ToString() + " | <color=#00ff00ff>" + gameSettings.priceFactor3.ToString() + " €</color></size>";
					}
					else if (gameSettings.currentFactor3 >= (gameSettings.factorLimit))
					{
						GameObject.Find(gameUI.factor3.name + "/Text").GetComponent<Text>().text = "<b><color=#e8eacd>" + gameUI.nameFactor3 + "</color></b>\n<size=35>" + gameSettings.currentFactor3.ToString() + " | <color=#ff0000ff> Esauriti</color></size>";
						gameUI.factor3.interactable = false;
					}
					
					// avviare map editor
					if (mapEditor.enabled == true)
					{
						gameUI.gameplayGroup.SetActive(false);
						mapEditor.mapGroupUI.SetActive(true);
						CreateObject(2);
					}
				}
			}
		}
		if (factorID == 4)
		{
			if (gameSettings.currentFactor4 < (gameSettings.factorLimit))
			{
				if (gameSettings.totalClick >= gameSettings.priceFactor4)
				{
					gameSettings.currentFactor4++;
					gameSettings.totalClick -= gameSettings.priceFactor4;
					
					if (gameSettings.currentFactor4 < (gameSettings.factorLimit))
					{
						GameObject.Find(gameUI.factor4.name + "/Text").GetComponent<Text>().text = "<b><color=#e8eacd>" + gameUI.nameFactor4 + "</color></b>\n<size=35>" + gameSettings.currentFactor4.ToString() + " | <color=#00ff00ff>" + gameSettings.priceFactor4.ToString() + " €</color></size>";
					}
					else if (gameSettings.currentFactor4 >= (gameSettings.factorLimit))
					{
						GameObject.Find(gameUI.factor4.name + "/Text").GetComponent<Text>().text = "<b><color=#e8eacd>" + gameUI.nameFactor4 + "</color></b>\n<size=35>" + gameSettings.currentFactor4.ToString() + " | <color=#ff0000ff> Esauriti</color></size>";
						gameUI.factor4.interactable = false;
					}
					
					// avviare map editor
					if (mapEditor.enabled == true)
					{
						gameUI.gameplayGroup.SetActive(false);
						mapEditor.mapGroupUI.SetActive(true);
						CreateObject(3);
					}
				}
			}
		}
		if (factorID == 5)
		{
			if (gameSettings.currentFactor5 < (gameSettings.factorLimit))
			{
				if (gameSettings.totalClick >= gameSettings.priceFactor5)
				{
					gameSettings.currentFactor5++;
					gameSettings.totalClick -= gameSettings.priceFactor5;
					
					if (gameSettings.currentFactor5 < (gameSettings.factorLimit))
					{
						GameObject.Find(gameUI.factor5.name + "/Text").GetComponent<Text>().text = "<b><color=#e8eacd>" + gameUI.nameFactor5 + "</color></b>\n<size=35>" + gameSettings.currentFactor5.ToString() + " | <color=#00ff00ff>" + gameSettings.priceFactor5.ToString() + " €</color></size>";
					}
					else if (gameSettings.currentFactor5 >= (gameSettings.factorLimit))
					{
						GameObject.Find(gameUI.factor5.name + "/Text").GetComponent<Text>().text = "<b><color=#e8eacd>" + gameUI.nameFactor5 + "</color></b>\n<size=35>" + gameSettings.currentFactor5.ToString() + " | <color=#ff0000ff> Esauriti</color></size>";
						gameUI.factor5.interactable = false;
					}
					
					// avviare map editor
					if (mapEditor.enabled == true)
					{
						gameUI.gameplayGroup.SetActive(false);
						mapEditor.mapGroupUI.SetActive(true);
						CreateObject(4);
					}
				}
			}
		}
		if (factorID == 6)
		{
			if (gameSettings.currentFactor6 < (gameSettings.factorLimit))
			{
				if (gameSettings.totalClick >= gameSettings.priceFactor6)
				{
					gameSettings.currentFactor6++;
					gameSettings.totalClick -= gameSettings.priceFactor6;
					
					if (gameSettings.currentFactor6 < (gameSettings.factorLimit))
					{
						GameObject.Find(gameUI.factor6.name + "/Text").GetComponent<Text>().text = "<b><color=#e8eacd>" + gameUI.nameFactor6 + "</color></b>\n<size=35>" + gameSettings.currentFactor6.ToString() + " | <color=#00ff00ff>" + gameSettings.priceFactor6.ToString() + " €</color></size>";
					}
					else if (gameSettings.currentFactor6 >= (gameSettings.factorLimit))
					{
						GameObject.Find(gameUI.factor6.name + "/Text").GetComponent<Text>().text = "<b><color=#e8eacd>" + gameUI.nameFactor6 + "</color></b>\n<size=35>" + gameSettings.currentFactor6.ToString() + " | <color=#ff0000ff> Esauriti</color></size>";
						gameUI.factor6.interactable = false;
					}
					
					// avviare map editor
					if (mapEditor.enabled == true)
					{
						gameUI.gameplayGroup.SetActive(false);
						mapEditor.mapGroupUI.SetActive(true);
						CreateObject(5);
					}
				}
			}
		}
		if (factorID == 7)
		{
			if (gameSettings.currentFactor7 < (gameSettings.factorLimit))
			{
				if (gameSettings.totalClick >= gameSettings.priceFactor7)
				{
					gameSettings.currentFactor7++;
					gameSettings.totalClick -= gameSettings.priceFactor7;
					
					if (gameSettings.currentFactor7 < (gameSettings.factorLimit))
					{
						GameObject.Find(gameUI.factor7.name + "/Text").GetComponent<Text>().text = "<b><color=#e8eacd>" + gameUI.nameFactor7 + "</color></b>\n<size=35>" + gameSettings.currentFactor7.ToString() + " | <color=#00ff00ff>" + gameSettings.priceFactor7.ToString() + " €</color></size>";
					}
					else if (gameSettings.currentFactor7 >= (gameSettings.factorLimit))
					{
						GameObject.Find(gameUI.factor7.name + "/Text").GetComponent<Text>().text = "<b><color=#e8eacd>" + gameUI.nameFactor7 + "</color></b>\n<size=35>" + gameSettings.currentFactor7.ToString() + " | <color=#ff0000ff> Esauriti</color></size>";
						gameUI.factor7.interactable = false;
					}
					
					// avviare map editor
					if (mapEditor.enabled == true)
					{
						gameUI.gameplayGroup.SetActive(false);
						mapEditor.mapGroupUI.SetActive(true);
						CreateObject(6);
					}
				}
			}
		}
		
		// fx
		transform.GetComponent<AudioSource>().clip = audioSettings.buyFactor;
		transform.GetComponent<AudioSource>().Play();
		gameMsg = false;
	}
	
	public void GiveMeGift()
	{
		// Float Random.Range includes both ends, so the gift is from 300 to 2000 inclusive, shown
		// rounded to whole euros.
		float giftAmount = Random.Range(300f, 2000f);
		gameSettings.totalClick += giftAmount;
		gameUI.msgBoxLabel.text = "Hai ricevuto " + giftAmount.ToString("F0") + " € in regalo!";
		
		transform.GetComponent<AudioSource>().clip = audioSettings.giftUnlock;
		transform.GetComponent<AudioSource>().Play();
		
		GameObject.Find(gameUI.giftButton.name + "/Text").GetComponent<Text>().text = string.Empty;
		gameUI.giftButton.interactable = false;
		// Resetting both timers closes the window and starts a new full closed interval.
		timeLeft = 0;
		giftTime = 0;
	}
	
	/// <summary>
	/// When the counter reaches timeAutoSave it is set to zero, not reduced by the interval, so any
	/// extra time in that frame is dropped.
	/// </summary>
	void AutoSaveSystem()
	{
		tickAutoSave += Time.deltaTime;
		if (tickAutoSave >= gameSettings.timeAutoSave)
		{
			SavePlayerData();
			Debug.Log("Partita salvata");
			tickAutoSave = 0;
		}
	}
	
	/// <summary>
	/// Reads counts, tap multiplier and money from lib.db, section Main, using the keys
	/// SavePlayerData writes. Prices, powers and thresholds are not stored and keep their inspector
	/// values.
	/// </summary>
	void LoadPlayerData()
	{
		
		INIParser gameData = new INIParser();
		gameData.Open(Application.persistentDataPath + "/lib.db");
		
		gameSettings.currentFactor1 = gameData.ReadValue("Main", "factor1", 0);
		gameSettings.currentFactor2 = gameData.ReadValue("Main", "factor2", 0);
		gameSettings.currentFactor3 = gameData.ReadValue("Main", "factor3", 0);
		gameSettings.currentFactor4 = gameData.ReadValue("Main", "factor4", 0);
		gameSettings.currentFactor5 = gameData.ReadValue("Main", "factor5", 0);
		gameSettings.currentFactor6 = gameData.ReadValue("Main", "factor6", 0);
		gameSettings.currentFactor7 = gameData.ReadValue("Main", "factor7", 0);
		// 1 is passed as the fallback, matching the field's starting multiplier.
		gameSettings.powerClick = gameData.ReadValue("Main", "click", 1);
		// Money is stored as a double and narrowed back to float here.
		gameSettings.totalClick = (float)gameData.ReadValue("Main", "total", 0.0);
		
		gameData.Close();
	}
	
	/// <summary>
	/// Rebuilds placed objects from lib2.db. "total" is the count, and each i from 1 to total has a
	/// database index "obj" + i and a position "obj" + i + "_x" and "_z", with y fixed at 0.
	/// </summary>
	void LoadMapData()
	{
		INIParser mapData = new INIParser();
		mapData.Open(Application.persistentDataPath + "/lib2.db");
		
		// Setting the counter to the stored total makes the next CreateObject use total + 1, so
		// loaded slots are not overwritten.
		mapEditor.currentObjectID = mapData.ReadValue("Map", "total", 0);
		for(int i = 1; i <= mapEditor.currentObjectID; i++) {
			
			mapEditor.instancedObject[i] = Instantiate(mapEditor.objectDatabase[ mapData.ReadValue("Map", "obj"+i.ToString(), 0) ], new Vector3((float)mapData.ReadValue("Map", "obj"+i.ToString()+"_x", 0.0), 0, (float)mapData.ReadValue("Map", "obj"+i.ToString()+"_z", 0.0)), Quaternion.identity);
			// Loaded objects get the trigger collider and a non-gravity Rigidbody but no
			// triggerDetector, unlike objects spawned by CreateObject.
			mapEditor.instancedObject[i].AddComponent<BoxCollider>();
			mapEditor.instancedObject[i].GetComponent<BoxCollider>().isTrigger = true;
			mapEditor.instancedObject[i].AddComponent<Rigidbody>();
			mapEditor.instancedObject[i].GetComponent<Rigidbody>().useGravity = false;
		}
		
		mapData.Close();
	}
	
	/// <summary>
	/// Writes the same keys LoadPlayerData reads. It is called only from AutoSaveSystem, so any
	/// change since the last save is lost if the game stops before the next one.
	/// </summary>
	void SavePlayerData()
	{
		INIParser gameData = new INIParser();
		gameData.Open(Application.persistentDataPath + "/lib.db");
			
			gameData.WriteValue("Main", "factor1", gameSettings.currentFactor1);
			gameData.WriteValue("Main", "factor2", gameSettings.currentFactor2);
			gameData.WriteValue("Main", "factor3", gameSettings.currentFactor3);
			gameData.WriteValue("Main", "factor4", gameSettings.currentFactor4);
			gameData.WriteValue("Main", "factor5", gameSettings.currentFactor5);
			gameData.WriteValue("Main", "factor6", gameSettings.currentFactor6);
			gameData.WriteValue("Main", "factor7", gameSettings.currentFactor7);
			gameData.WriteValue("Main", "click", gameSettings.powerClick);
			// Widened to double to match the double read in LoadPlayerData.
			gameData.WriteValue("Main", "total", (double)gameSettings.totalClick);
		
		gameData.Close();
	}
	
	/// <summary>
	/// Writes the total and the entry for the current placement ID only: its database index objID
	/// and its x and z after placement. Other entries are not written here.
	/// </summary>
	void SaveMapData(int objID)
	{
		INIParser mapData = new INIParser();
		mapData.Open(Application.persistentDataPath + "/lib2.db");
			
			mapData.WriteValue("Map", "total", mapEditor.currentObjectID);
			mapData.WriteValue("Map", "obj" + mapEditor.currentObjectID, objID);
			mapData.WriteValue("Map", "obj" + mapEditor.currentObjectID + "_x", (double)mapEditor.instancedObject[mapEditor.currentObjectID].transform.position.x);
			mapData.WriteValue("Map", "obj" + mapEditor.currentObjectID + "_z", (double)mapEditor.instancedObject[mapEditor.currentObjectID].transform.position.z);
			
		mapData.Close();
	}
	
	// Map Editor system here...
	
	public void CreateObject(int objectID)
	{
		// The ID is increased before use, so the first object takes slot 1, matching the 1-based
		// loop in LoadMapData.
		mapEditor.currentObjectID++;
		// Spawns at the anchor. UpdateMapEditor then keeps it there while the anchor moves.
		mapEditor.instancedObject[mapEditor.currentObjectID] = Instantiate(mapEditor.objectDatabase[objectID], mapEditor.mainAnchor.transform.position, Quaternion.identity);
		mapEditor.instancedObject[mapEditor.currentObjectID].AddComponent<BoxCollider>();
		mapEditor.instancedObject[mapEditor.currentObjectID].GetComponent<BoxCollider>().isTrigger = true;
		mapEditor.instancedObject[mapEditor.currentObjectID].AddComponent<Rigidbody>();
		mapEditor.instancedObject[mapEditor.currentObjectID].GetComponent<Rigidbody>().mass = 50f;
		mapEditor.instancedObject[mapEditor.currentObjectID].GetComponent<Rigidbody>().useGravity = false;
		// SetObject reads canStay from this component before it will place the object.
		mapEditor.instancedObject[mapEditor.currentObjectID].AddComponent<triggerDetector>();
		// Camera framing comes from the per-model arrays, so objectID must be a valid index in
		// both.
		Camera.main.GetComponent<cameraScript>().distance = mapEditor.corrispectiveCamDistance[objectID];
		Camera.main.GetComponent<cameraScript>().height = mapEditor.corrispectiveCamHeight[objectID];
		mapEditor.editMode = true;
		// Remembered so SetObject can save which model this slot holds.
		lastObjID = objectID;
	}
	
	/// <summary>
	/// Moves the anchor 0.1 units along world Z for "Up" and "Down" and along X for "Left" and
	/// "Right". Other strings do nothing, and nothing moves outside edit mode.
	/// </summary>
	public void MoveObject(string mode)
	{
		if (mapEditor.editMode == true)
		{
			if (mode == "Up")
			{
				mapEditor.mainAnchor.transform.position += new Vector3(0, 0, 0.1f);
			}
			
			if (mode == "Down")
			{
				mapEditor.mainAnchor.transform.position += new Vector3(0, 0, -0.1f);
			}
			
			if (mode == "Left")
			{
				mapEditor.mainAnchor.transform.position += new Vector3(-0.1f, 0, 0);
			}
			
			if (mode == "Right")
			{
				mapEditor.mainAnchor.transform.position += new Vector3(0.1f, 0, 0);
			}
		}
	}
	
	/// <summary>
	/// Places the object only in edit mode and only when its triggerDetector reports canStay.
	/// Otherwise the call does nothing and placement goes on.
	/// </summary>
	public void SetObject()
	{
		if (mapEditor.editMode == true && mapEditor.instancedObject[mapEditor.currentObjectID].GetComponent<triggerDetector>().canStay == true)
		{
			// Turns the detector off so it no longer changes canStay for this placed object. Then
			// the material is set to white.
			mapEditor.instancedObject[mapEditor.currentObjectID].GetComponent<triggerDetector>().enabled = false;
			mapEditor.instancedObject[mapEditor.currentObjectID].GetComponent<Renderer>().material.color = new Color(1, 1, 1);
			mapEditor.mapGroupUI.SetActive(false);
			gameUI.gameplayGroup.SetActive(true);
			mapEditor.editMode = false;
			// The save runs after editMode is cleared; it reads the object's current position from
			// its slot.
			SaveMapData(lastObjID);
		}
	}
	
	/// <summary>
	/// Copies the anchor position every frame while placing, so the object follows each MoveObject
	/// step.
	/// </summary>
	void UpdateMapEditor()
	{
		if (mapEditor.editMode == true)
		{
			mapEditor.instancedObject[mapEditor.currentObjectID].transform.position = mapEditor.mainAnchor.transform.position;
		}
	}
	
}
