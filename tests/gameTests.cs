using System;
using System.IO;
using UnityEngine;
using Xunit;

// One class, so that the tests share the engine's one scene in turn and never at once.
public class gameTests
{
	private StringWriter sounds = new StringWriter();
	private example scene;
	
	public gameTests()
	{
		// Set before any scene is built, so that lib.db and lib2.db written by one test never
		// reach another.
		Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
		Console.SetOut(sounds);
	}
	
	private mainGameScript.gmSet settings
	{
		get { return scene.game.gameSettings; }
	}
	
	// Starts a new game; money, when given, is set after Start has loaded the save.
	private example Start(bool mapEditor = false, float? money = null)
	{
		scene = new example(mapEditor);
		// The constructor has already run its one frame, and Press checks buttons before the
		// command's frame. That is why some tests add wait 0.1 before pressing a button that the
		// new total should enable.
		if (money != null) settings.totalClick = money.Value;
		return scene;
	}
	
	private int Count(string text, string part)
	{
		// Counts occurrences: two matches split the text into three pieces, giving 2.
		return text.Split(part).Length - 1;
	}
	
	[Fact]
	public void StartShowsTheSavedProgress()
	{
		File.WriteAllText(Path.Combine(Application.persistentDataPath, "lib.db"), "[Main]\nfactor1 = 3\nclick = 4\ntotal = 25.5\n");
		string screen = Start().Show();
		Assert.Contains("factor1: Casetta - 3 | 10 €", screen);
		Assert.Contains("bonusLabel: 4", screen);
	}
	
	[Fact]
	public void TapAddsPowerClick()
	{
		Start();
		settings.powerClick = 3;
		scene.Command("tap");
		// Exact equality holds because no buildings are owned, so the frame after the tap adds no
		// income.
		Assert.Equal(3f, settings.totalClick);
	}
	
	[Fact]
	public void BuildingsEarnTheirIncomeEachSecond()
	{
		Start();
		settings.currentFactor1 = 2;
		// Factor 1's power is 0.5 in the example scene, so two buildings earn 1 per second; wait
		// 10 runs 100 frames of 0.1, about 10 in all.
		string screen = scene.Command("wait 10");
		Assert.InRange(settings.totalClick, 9.9f, 10.1f);
		Assert.Contains("Profitto al secondo: 1.00 €", screen);
	}
	
	[Fact]
	public void BuyingTakesThePriceAndCountsTheBuilding()
	{
		string screen = Start(money: 25).Command("buy 1");
		Assert.Equal(1, settings.currentFactor1);
		// 25 minus the price of 10 leaves 15; the upper bound allows for one frame of the new
		// building's income, 0.5 × 0.1.
		Assert.InRange(settings.totalClick, 15f, 15.1f);
		Assert.Contains("factor1: Casetta - 1 | 10 €", screen);
		Assert.Contains("♪ buyFactor", sounds.ToString());
	}
	
	[Fact]
	public void BuyingIsRefusedWhenShortAndEndsSoldOutAtTheLimit()
	{
		Start(money: 9).Command("buy 1");
		Assert.Equal(0, settings.currentFactor1);
		Assert.Equal(9f, settings.totalClick);
		
		settings.factorLimit = 2;
		settings.totalClick = 100;
		scene.Command("buy 1");
		string screen = scene.Command("buy 1");
		Assert.Contains("factor1: Casetta - 2 |  Esauriti", screen);
		Assert.False(scene.factors[0].IsInteractable());
		// Called directly, bypassing Press and the button's interactable flag, to show that
		// BuyFactor keeps the limit itself.
		scene.game.BuyFactor(1);
		Assert.Equal(2, settings.currentFactor1);
	}
	
	[Fact]
	public void OwningTheMinimumUnlocksTheNextKindOnce()
	{
		Start(money: 100).Command("buy 1");
		scene.Command("buy 1");
		Assert.False(scene.factors[1].IsInteractable());
		Assert.NotNull(GameObject.Find("factor2/cover"));
		
		// The example sets minFactor1ForNext to 3, so the third Casetta unlocks the Negozio; the
		// extra second lets the window grow from its size of 10 to about 500.
		scene.Command("buy 1");
		scene.Command("wait 1");
		Assert.True(scene.factors[1].IsInteractable());
		Assert.Null(GameObject.Find("factor2/cover"));
		Assert.Equal(1, Count(sounds.ToString(), "♪ powerUp"));
		RectTransform window = scene.game.gameUI.powerUpWindow.GetComponent<RectTransform>();
		Assert.InRange(window.sizeDelta.x, 499f, 500f);
		
		scene.Command("ok");
		Assert.False(window.gameObject.activeSelf);
		Assert.Equal(10f, window.sizeDelta.x);
	}
	
	[Fact]
	public void MilestoneMessagesChangeOnlyWithAPurchase()
	{
		string first = "Hai appena messo su la tua prima costruzione. Che l'impero abbia inizio!";
		Assert.Contains("infoGames: " + first, Start(money: 100).Command("buy 1"));
		settings.currentFactor1 = 4;
		// Reaching four buildings without buying leaves the message as it was; only the fifth
		// purchase shows the next one.
		Assert.Contains("infoGames: " + first, scene.Command("wait 1"));
		Assert.Contains("infoGames: Cominci a prenderci gusto vero?", scene.Command("buy 1"));
	}
	
	[Fact]
	public void ClickBonusCostsPriceTimesPowerAndDoublesIt()
	{
		// With powerClick at 1, the tap brings 499 to 500, which the bonus then costs in full.
		Start(money: 499).Command("tap");
		Assert.True(scene.game.gameUI.clickBonusButton.IsInteractable());
		Assert.Contains("♪ fingerUnlock", sounds.ToString());
		Assert.Contains("vuoi acquistarlo per: 500€?", scene.Command("bonus"));
		
		string screen = scene.Command("yes");
		Assert.Equal(2, settings.powerClick);
		Assert.Equal(0f, settings.totalClick);
		Assert.Contains("bonusLabel: 2", screen);
		Assert.False(scene.game.gameUI.clickBonusButton.IsInteractable());
	}
	
	[Fact]
	public void ClickBonusStopsAtItsLimit()
	{
		// Two purchases, at 500 and then at 1000 with power 2, leave 8500; the third finds power
		// already at the limit of 4 and is refused.
		Start(money: 10000).Command("wait 0.1");
		settings.clickBonusLimit = 4;
		for (int i = 0; i < 3; i++)
		{
			scene.Command("bonus");
			scene.Command("yes");
		}
		Assert.Equal(4, settings.powerClick);
		Assert.Equal(8500f, settings.totalClick);
		Assert.False(scene.game.gameUI.clickBonusButton.IsInteractable());
	}
	
	[Fact]
	public void GiftComesAfterItsIntervalAndGivesMoney()
	{
		Start();
		settings.giftTimeInterval = 5;
		Assert.Contains("giftButton: 10", scene.Command("wait 5.2"));
		Assert.Contains("♪ giftUnlock", sounds.ToString());
		
		string screen = scene.Command("gift");
		Assert.InRange(settings.totalClick, 300f, 2000f);
		Assert.Contains("msgBoxLabel: Hai ricevuto " + settings.totalClick.ToString("F0") + " € in regalo!", screen);
		Assert.False(scene.game.gameUI.giftButton.IsInteractable());
	}
	
	[Fact]
	public void GiftGoesOffUnclaimedAndEditTimeDoesNotCount()
	{
		Start(true, 10);
		settings.giftTimeInterval = 5;
		scene.Command("wait 5.2");
		scene.Command("wait 10");
		Assert.False(scene.game.gameUI.giftButton.IsInteractable());
		
		// The 10 money buys exactly one Casetta, which starts edit mode. The 10 seconds spent
		// there do not count toward the gift, so it comes only 5 seconds after placing.
		scene.Command("buy 1");
		scene.Command("wait 10");
		scene.Command("place");
		Assert.False(scene.game.gameUI.giftButton.IsInteractable());
		scene.Command("wait 5");
		Assert.True(scene.game.gameUI.giftButton.IsInteractable());
	}
	
	[Fact]
	public void AutosaveIsReadBackByTheNextStart()
	{
		Start(money: 123);
		settings.currentFactor2 = 1;
		settings.timeAutoSave = 2;
		scene.Command("wait 2");
		float saved = settings.totalClick;
		
		Start();
		Assert.Equal(1, settings.currentFactor2);
		Assert.InRange(settings.totalClick, 123f, saved + 0.3f);
	}
	
	[Fact]
	public void BuyingWithTheMapEditorOnStartsEditMode()
	{
		string screen = Start(true, 10).Command("buy 1");
		Assert.True(scene.game.mapEditor.editMode);
		Assert.Contains("Pulsanti attivi: moveUp, moveDown, moveLeft, moveRight, place", screen);
		Assert.DoesNotContain("factor1:", screen);
		// 5 is corrispectiveCamDistance for the first kind in the example scene.
		Assert.Equal(5f, Camera.main.GetComponent<cameraScript>().distance);
		
		Assert.Contains("Mappa: Casetta (0.1, 0.0, 0.0) verde", scene.Command("right"));
		Assert.Contains("Mappa: Casetta (0.1, 0.0, 0.1) verde", scene.Command("up"));
	}
	
	[Fact]
	public void PlacingIsRefusedWhileOverlappingAndSavedOnceFree()
	{
		Start(true, 20).Command("buy 1");
		scene.Command("place");
		// The second house appears at the origin over the first, so their boxes overlap and
		// placing is refused.
		Assert.Contains("Mappa: Casetta (0.0, 0.0, 0.0) rosso", scene.Command("buy 1"));
		scene.Command("place");
		Assert.True(scene.game.mapEditor.editMode);
		
		for (int i = 0; i < 10; i++)
		{
			scene.Command("left");
		}
		// Engine.Frame counts boxes as overlapping while every axis differs by less than 1, so the
		// house is checked here only after moving past 1.0.
		Assert.Contains("Mappa: Casetta (-1.1, 0.0, 0.0) verde", scene.Command("left"));
		string screen = scene.Command("place");
		Assert.Contains("Mappa: Casetta (-1.1, 0.0, 0.0) bianco", screen);
		Assert.Contains("factor1: Casetta - 2 | 10 €", screen);
		Assert.Contains("obj2_x = -1.1", File.ReadAllText(Path.Combine(Application.persistentDataPath, "lib2.db")));
	}
	
	[Fact]
	public void PlacedBuildingsAreRebuiltByTheNextStart()
	{
		Start(true, 100);
		settings.currentFactor1 = 3;
		// One frame lets the three Casette unlock the Negozio before buy 2 presses its button.
		scene.Command("wait 0.1");
		scene.Command("buy 2");
		scene.Command("down");
		scene.Command("place");
		
		Assert.Contains("Mappa: Negozio (0.0, 0.0, -0.1) bianco", Start(true).Show());
	}
	
	[Fact]
	public void CameraStaysAboveAndBehindTheAnchor()
	{
		Start(true, 10).Command("buy 1");
		scene.Command("right");
		// The anchor at (0.1, 0, 0), plus height 3 and distance 5 for the first kind, gives (0.1,
		// 3, -5).
		Assert.Equal(new Vector3(0.1f, 3, -5), Camera.main.transform.position);
	}
}
