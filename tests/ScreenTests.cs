using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The scenes run as the start runs them: the persistent gameConfigs, the scene loaded by name, the loop.
public class ScreenTests
{
	static readonly string[] stars = { "star_1", "star_2", "star_3" };

	/// <summary>
	/// xUnit builds a fresh instance for each test, so this runs before every one. Nulling every
	/// GoogleIABManager field drops handlers that an earlier test's scene left subscribed.
	/// </summary>
	public ScreenTests()
	{
		Engine.Reset();
		Ads.shown.Clear();
		GoogleIAB.owned.Clear();
		GoogleIAB.products.Clear();
		foreach (var field in typeof(GoogleIABManager).GetFields()) { field.SetValue(null, null); }
		Menu.menuNumber = 0;
		Loading.levelName = "";
		LevelFailed.newText = null;
		Sounds.soundsNew = null;
	}

	/// <summary>
	/// Same startup as the example host. The gameConfigs object is persistent, so Engine.Load keeps
	/// it, and the first frame runs Start on it and on the scene's script.
	/// </summary>
	static void Open(string scene)
	{
		GameObject configs = new GameObject("gameConfigs");
		configs.AddComponent<gameConfigs>();
		MonoBehaviour.DontDestroyOnLoad(configs);
		Engine.Load(scene);
		Engine.Frame();
	}

	/// <summary>
	/// Engine.Find uses First, so a name no object has throws and fails the test.
	/// </summary>
	static string Text(string name) { return Engine.Find(name).GetComponent<GUIText>().text; }

	static GUITexture Texture(string name) { return Engine.Find(name).GetComponent<GUITexture>(); }

	/// <summary>
	/// Uses activeInHierarchy, so an object counts as hidden when it or any parent is inactive.
	/// </summary>
	static bool Shown(string name) { return Engine.Find(name).activeInHierarchy; }

	[Fact]
	public void LevelCompletePaysANewLevelAndCountsUp()
	{
		// Level 4 is one past the 3 unlocked, so it counts as new. The data expects 10000 coins
		// (5000 to 15000), plus 1000 level score and a 1500 bonus for 60 seconds (4000 to 6500).
		PlayerPrefs.SetInt("CurrentLevel", 4);
		PlayerPrefs.SetInt("Unlock_Levels", 3);
		PlayerPrefs.SetInt("Total_Coins", 5000);
		PlayerPrefs.SetInt("Total_Score", 4000);
		PlayerPrefs.SetInt("Time", 60);
		Open("LevelComplete");
		// The prefs are already paid after the first frame. The texts are checked only after
		// Run(4), 200 frames, since they count up on screen.
		Assert.Equal(new[] { 4, 15000, 6500 }, new[] { "Unlock_Levels", "Total_Coins", "Total_Score" }.Select(PlayerPrefs.GetInt));
		Engine.Run(4);
		Assert.Equal(new[] { "1500", "1000", "6500", "15000" }, new[] { "scoreBonus", "levelScore", "totalScore", "totalCoins" }.Select(Text));
	}

	/// <summary>
	/// Replaying level 2 pays 5000 coins and a new level 4 pays 10000. Time 51 gives a 1500 bonus,
	/// 50 gives 1000 and 30 gives 500, so the bonus steps at these bounds.
	/// </summary>
	[Theory]
	[InlineData(2, 51, 5000, 1500)]
	[InlineData(4, 50, 10000, 1000)]
	[InlineData(4, 30, 10000, 500)]
	public void LevelCompleteRewardsReplayLessAndBonusByTime(int level, int time, int coins, int bonus)
	{
		PlayerPrefs.SetInt("CurrentLevel", level);
		PlayerPrefs.SetInt("Unlock_Levels", 3);
		PlayerPrefs.SetInt("Time", time);
		Open("LevelComplete");
		Assert.Equal(Math.Max(level, 3), PlayerPrefs.GetInt("Unlock_Levels"));
		Assert.Equal(coins, PlayerPrefs.GetInt("Total_Coins"));
		Assert.Equal(1000 + bonus, PlayerPrefs.GetInt("Total_Score"));
	}

	[Fact]
	public void LevelCompleteStarsAreStaggeredAndTheBoardSlidesIn()
	{
		PlayerPrefs.SetFloat("Time", 20.5f);
		Open("LevelComplete");
		Engine.Run(1.2f);
		Assert.Equal(new[] { 1, 0.5f, 0.5f }, stars.Select(s => Texture(s).color.a));
		Engine.Run(3);
		Assert.All(stars, s => Assert.Equal(1, Texture(s).color.a));
		// Eased positions are compared to three decimals, as float steps need not land exactly on
		// the target.
		Assert.Equal(0.2f, Engine.Find("board").transform.position.x, 3);
		Assert.Equal(0.53f, Engine.Find("totalCoins").transform.position.x, 3);
		Assert.Equal(0.175f, Engine.Find("retry").transform.position.y, 3);
	}

	[Theory]
	[InlineData(10.5f, 3)]
	[InlineData(10f, 2)]
	[InlineData(5.5f, 2)]
	[InlineData(5f, 1)]
	public void LevelCompleteStarCountFollowsTime(float time, int count)
	{
		PlayerPrefs.SetFloat("Time", time);
		Open("LevelComplete");
		Engine.Run(3);
		Assert.Equal(count, stars.Count(s => Texture(s).color.a == 1));
	}

	[Theory]
	[InlineData("yes")]
	[InlineData("no")]
	public void RatingPromptHoldsTheBoardUntilAnswered(string answer)
	{
		// Level 3 with no Rate pref, which GetInt reads as 0, brings up the rating prompt. The
		// board waits at x 1.5 until an answer is clicked.
		PlayerPrefs.SetInt("CurrentLevel", 3);
		Open("LevelComplete");
		Engine.Run(2);
		Assert.True(Shown("ratePop"));
		Assert.Equal(1.5f, Engine.Find("board").transform.position.x);
		Engine.Click(answer);
		Assert.False(Shown("ratePop") || Shown("yes") || Shown("no"));
		Assert.Equal(1, PlayerPrefs.GetInt("Rate"));
		// Either answer sets Rate to 1, but only yes opens a market details link.
		Assert.Equal(answer == "yes" ? 1 : 0, Application.openedURLs.Count(u => u.StartsWith("market://details?id=")));
		Engine.Run(3);
		Assert.Equal(0.2f, Engine.Find("board").transform.position.x, 3);
	}

	[Theory]
	[InlineData(3, 1)]
	[InlineData(2, 0)]
	public void RatingPromptOnlyOnLevel3WhileUnrated(int level, int rate)
	{
		PlayerPrefs.SetInt("CurrentLevel", level);
		PlayerPrefs.SetInt("Rate", rate);
		Open("LevelComplete");
		Assert.False(Shown("ratePop"));
	}

	[Theory]
	[InlineData("LevelComplete", "retry", "Level4", 0)]
	[InlineData("LevelComplete", "next", "MenuManager", 2)]
	[InlineData("LevelComplete", "home", "MenuManager", 1)]
	[InlineData("LevelComplete", "Escape", "MenuManager", 2)]
	[InlineData("LevelFailed", "retry", "Level4", 0)]
	[InlineData("LevelFailed", "home", "MenuManager", 1)]
	[InlineData("LevelFailed", "Escape", "MenuManager", 2)]
	public void ResultScreenButtonsLeaveForTheirScene(string screen, string button, string scene, int page)
	{
		// The level that retry is expected to reload.
		Loading.levelName = "Level4";
		Open(screen);
		Engine.Run(2);
		if (button == "Escape") { Engine.Key(KeyCode.Escape); } else { Engine.Click(button); }
		Assert.Equal(button == "retry" || button == "home" ? "Loading" : scene, Application.loadedLevelName);
		Engine.Run(1);
		Assert.Equal(scene, Application.loadedLevelName);
		Assert.Equal(page, Menu.menuNumber);
	}

	[Fact]
	public void ButtonsThatHaveNotSlidInIgnoreClicks()
	{
		// Clicked on the first frame, before the buttons have slid in, so neither click may leave
		// the scene.
		Open("LevelComplete");
		Engine.Click("retry");
		Engine.Click("home");
		Assert.Equal("LevelComplete", Application.loadedLevelName);
	}

	[Fact]
	public void MoreGamesOpensTheStoreSearch()
	{
		Open("LevelFailed");
		Engine.Click("moreGames");
		Assert.StartsWith("market://search?q=pub:", Assert.Single(Application.openedURLs));
	}

	/// <summary>
	/// Opens LevelFailed 200 times from a clean engine, collecting each heading and message pair.
	/// The picks are random, so many runs make seeing every message very likely. Reset clears the
	/// prefs, so they are set again after it.
	/// </summary>
	static HashSet<string> FailureMessages(int health, float time)
	{
		HashSet<string> seen = new HashSet<string>();
		for (int i = 0; i < 200; i++)
		{
			Engine.Reset();
			PlayerPrefs.SetInt("Health", health);
			PlayerPrefs.SetFloat("Time", time);
			Open("LevelFailed");
			seen.Add(Text("text_2") + ": " + Text("text"));
		}
		return seen;
	}

	[Fact]
	public void LevelFailedShowsEveryCrashMessageAndTimeOverFirst()
	{
		// A crash with time left gives six distinct messages. At 1.5 seconds, all three messages
		// seen start with Time Over.
		Assert.Equal(6, FailureMessages(3, 10).Count);
		HashSet<string> timeOver = FailureMessages(3, 1.5f);
		Assert.Equal(3, timeOver.Count);
		Assert.All(timeOver, m => Assert.StartsWith("Time Over: ", m));
	}

	[Theory]
	[InlineData("You missed a pick up!")]
	[InlineData("Children are waiting, never miss your pick-up")]
	public void AMissedPickUpGetsItsOwnHeading(string message)
	{
		// A message set on LevelFailed.newText before opening shows under the Pick up Missed
		// heading instead of a random one.
		LevelFailed.newText = message;
		PlayerPrefs.SetFloat("Time", 10);
		Open("LevelFailed");
		Assert.Equal("Pick up Missed: " + message, Text("text_2") + ": " + Text("text"));
	}

	[Fact]
	public void LoadingFollowsTheProgressThenLoadsTheLevel()
	{
		Loading.levelName = "InGame";
		Open("Loading");
		Engine.Frame();
		Assert.Equal("20%", Text("percentage"));
		Assert.Equal(0.2f * 406, Texture("bar_2").pixelInset.width, 3);
		Engine.Run(1);
		Assert.Equal("InGame", Application.loadedLevelName);
	}

	[Fact]
	public void TexturesScaleOnceFrom1280x800ToTheScreen()
	{
		// At 1920x1200 the factor is 1920 / 1280 = 1.5, so the 32x32 placeholder inset becomes
		// 48x48 and the 406-wide bar becomes 609. Loading a second scene afterwards must still
		// give 609, not 609 times 1.5.
		Screen.width = 1920;
		Screen.height = 1200;
		Open("LevelFailed");
		Assert.Equal(new Rect(0, 0, 48, 48), Texture("retry").pixelInset);
		Engine.Load("Loading");
		Engine.Frame();
		Assert.Equal(609, Texture("bar_1").pixelInset.width, 3);
		Assert.Equal(0.1f * 609, Texture("bar_2").pixelInset.width, 3);
	}

	[Fact]
	public void SignalTurnsRedForThePlayerThenGreenAgain()
	{
		// Entering the trigger with the Player tag needs one more frame to turn the lights red.
		// After five seconds the green lights are back, and both disableAll objects, the two
		// children made for a GameObject[] field, are hidden.
		Open("SignalOn");
		Assert.False(Shown("redLight_1") || Shown("colliders"));
		Assert.True(Shown("greenLight_1"));
		Engine.Enter("Player");
		Engine.Frame();
		Assert.True(Shown("redLight_1") && Shown("redLight_2") && Shown("colliders"));
		Assert.False(Shown("greenLight_1") || Shown("greenLight_4"));
		Engine.Run(5);
		Assert.True(Shown("greenLight_1") && Shown("greenLight_4"));
		Assert.False(Shown("redLight_1") || Shown("disableAll0") || Shown("disableAll1"));
	}

	[Fact]
	public void OtherTagsLeaveTheSignalGreen()
	{
		Open("SignalOn");
		Engine.Enter("Untagged");
		Engine.Run(1);
		Assert.True(Shown("greenLight_1"));
		Assert.False(Shown("redLight_1") || Shown("colliders"));
	}

	[Fact]
	public void SoundsHoldsTheLiveSoundObject()
	{
		Open("Sounds");
		Assert.Same(Engine.Find("Sounds").GetComponent<Sounds>(), Sounds.soundsNew);
	}

	[Fact]
	public void PurchasesAreGrantedFromTheInventoryAndThePurchase()
	{
		// The owned skus[1] is consumed at about five seconds, unlocking 30 levels, and skus[0]'s
		// price is stored under its id. A purchase of skus[2] unlocks 10 buses, and a failed
		// purchase while skus[0] is owned still ends with NoAdsDone at true.
		string[] skus = InAppPurchaseManager.allSkus;
		GoogleIAB.owned.Add(new GooglePurchase { productId = skus[1] });
		GoogleIAB.products.Add(new GoogleSkuInfo { productId = skus[0], price = "0.99" });
		Open("InAppPurchaseManager");
		Assert.Equal("1|2|3", PlayerPrefs.GetString(InAppPurchaseManager.pricesArrayKey));
		Engine.Run(4.5f);
		Assert.Equal(0, PlayerPrefs.GetInt("Unlock_Levels"));
		Engine.Run(1);
		Assert.Equal(30, PlayerPrefs.GetInt("Unlock_Levels"));
		Assert.Empty(GoogleIAB.owned);
		Assert.Equal("0.99", PlayerPrefs.GetString(skus[0]));
		GoogleIABManager.purchaseSucceededEvent(new GooglePurchase { productId = skus[2] });
		Assert.Equal(10, PlayerPrefs.GetInt("Unlock_Buses"));
		GoogleIAB.owned.Add(new GooglePurchase { productId = skus[0] });
		GoogleIABManager.purchaseFailedEvent("cancelled", 1);
		Assert.Equal("true", PlayerPrefs.GetString(gameConfigs.NoAdsDone));
	}

	[Fact]
	public void ConsumingAnItemNotOwnedGrantsNothing()
	{
		Open("InAppPurchaseManager");
		GoogleIAB.consumeProduct(InAppPurchaseManager.allSkus[0]);
		Assert.Equal("", PlayerPrefs.GetString(gameConfigs.NoAdsDone));
	}

	[Theory]
	[InlineData("LevelComplete")]
	[InlineData("LevelFailed")]
	public void ResultScreensAskForAnAd(string screen)
	{
		Open(screen);
		Engine.Run(1);
		// Exactly one ad is asked for within 50 frames.
		Assert.Single(Ads.shown);
	}

	[Fact]
	public void NoAdAfterTheNoAdsPurchase()
	{
		Open("InAppPurchaseManager");
		// With NoAdsDone at true, gameConfigs.runActions returns before Ads.show. LoadLevel only
		// takes effect at the end of the next frame.
		GoogleIABManager.purchaseSucceededEvent(new GooglePurchase { productId = InAppPurchaseManager.allSkus[0] });
		Application.LoadLevel("LevelComplete");
		Engine.Run(1);
		Assert.Equal("LevelComplete", Application.loadedLevelName);
		Assert.Empty(Ads.shown);
	}
}
