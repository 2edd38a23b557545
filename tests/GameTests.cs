/*
 * Drives the game scene through clicks, frames and reloads, and checks the shops, missions, ads,
 * analytics and localization against the PlayerPrefs and singletons they update. Each test starts
 * from the base class's fresh scene. It seeds PlayerPrefs, acts through Run or direct calls, then
 * reads UI text, component fields and saved keys. Reload rebuilds the scene from the current
 * PlayerPrefs, so tests use it to prove a value was saved rather than only held in memory.
 */
using System.Linq;
using LANRIDOR;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Tests share static singletons and PlayerPrefs, so they depend on the base constructor clearing
/// both and on parallel runs being disabled.
/// </summary>
public class GameTests : SceneTest
{
	/// <summary>
	/// Read through the property on each use, because every Reload replaces the instance.
	/// </summary>
	GameManager manager => GameManager.Instance;

	/// <summary>
	/// Throws if the path finds no object or the object has no Text, which fails the test at that
	/// lookup.
	/// </summary>
	static string Text(string path)
	{
		return Get<Text>(path).text;
	}

	[Fact]
	public void SkinsAreBoughtSelectedSavedAndMirroredWithCloudPrices()
	{
		PlayerPrefs.SetInt("coins", 250);
		Run("click SkinsButton");
		Frames(1);
		Assert.Equal("100", Text("Tiles/SkinItem(Clone)/Price"));
		Run("click Tiles/SkinItem(Clone)");
		Assert.Equal(150, manager.Coins);
		Assert.Equal(1, Get<CustomizeAbillity>("Player/CustomizeAbillity").selected);
		Assert.True(GameScene.Find("Player/CustomizeAbillity/Skin1").activeSelf);
		Assert.Equal("Selected", Text("Tiles/SkinItem(Clone)/State"));
		Assert.Equal("Select", Text("Tiles/SkinItem/State"));
		// The age item's mannequin mirrors the selection on the player: both read 1.
		Assert.Equal(1, Get<CustomizeAbillity>("AgeItem0/Target/Mannequin(Clone)/CustomizeAbillity").selected);
		Assert.Equal("buyitem", GBNHZshow.Instance.lastPlace);
		Assert.Contains("Buy Item SKIN_1=buy skin", LANRIDORFlurry.Instance.events);

		Run("click Tiles/SkinItem");
		Assert.Equal(0, Get<CustomizeAbillity>("Player/CustomizeAbillity").selected);
		// The third tile is selected directly. Its price is above the 150 coins left, so the
		// no-money screen opens and the selected skin stays 0.
		GameScene.Find("Tiles").transform.GetChild(2).GetComponent<SkinShopItem>().Select();
		Assert.True(GameScene.Find("NoMoneyScreen").activeSelf);
		Assert.Equal(0, SkinsShop.Instance.selectedSkin);

		// Skin 1 is already bought, so selecting it again costs nothing and coins stay at 150
		// across the reload.
		Run("click Tiles/SkinItem(Clone)");
		PlayerPrefs.Reload();
		Reload();
		Assert.True(SkinsShop.Instance.skins[1].bought);
		Assert.False(SkinsShop.Instance.skins[2].bought);
		Assert.Equal(1, Get<CustomizeAbillity>("Player/CustomizeAbillity").selected);
		Assert.Equal(150, manager.Coins);
	}

	[Fact]
	public void AbilitiesAreUpgradedPerSkinUpToTheCapWithCloudPrices()
	{
		// Health costs double at each level: 50, 100, 200, 400, 800, so five purchases total 1550.
		PlayerPrefs.SetInt("coins", 2000);
		Run("click AbilitiesButton");
		Frames(1);
		Health health = Get<Health>("Player/Health");
		Assert.Equal("50", Text("AbilitiesShop/Health/Price"));
		Assert.Equal("Health", Text("AbilitiesShop/Health/Name"));
		Run("click AbilitiesShop/Health/BuyButton");
		Assert.Equal(1950, manager.Coins);
		Assert.Equal(1, health.level);
		Assert.Equal(110, health.Value);
		Assert.Equal(1, Get<Bar>("AbilitiesShop/Health/Bar").Fill);
		// Level 1 fills a fifth of the bar, which matches the five levels the loop reaches before
		// the buy button hides.
		Assert.Equal(0.2f, Get<Image>("AbilitiesShop/Health/Bar/Fill").fillAmount, 3);
		Assert.Equal("100", Text("AbilitiesShop/Health/Price"));
		Assert.Equal(1, PlayerPrefs.GetInt("Ability_Health_skin0_level"));
		Assert.Equal("upgrade", GBNHZshow.Instance.lastPlace);
		Assert.Contains("Buy Upgrade Health=1", LANRIDORFlurry.Instance.events);
		for (int i = 0; i < 4; i++)
		{
			Run("click AbilitiesShop/Health/BuyButton");
		}
		Assert.Equal(5, health.level);
		Assert.Equal(1950 - 100 - 200 - 400 - 800, manager.Coins);
		Assert.False(GameScene.Find("AbilitiesShop/Health/BuyButton").activeSelf);

		// Levels and bought flags are saved per skin (the skin0 keys above), so selecting skin 1
		// shows level 0 and no fly ability.
		PlayerPrefs.SetInt("Customizable_CustomizeAbillity_1_bought", 1);
		PlayerPrefs.SetInt("Customizable_CustomizeAbillity_selected", 1);
		Reload();
		Assert.Equal(0, Get<Health>("Player/Health").level);
		Assert.False(Get<FlyAbility>("Player/FlyAbility").active);

		// Even with the ability field set to null, OnChange still reaches Player/Health and
		// applies the level stored under the skin1 key.
		Get<UpgradableAbility>("AbilitiesShop/Health").ability = null;
		PlayerPrefs.SetInt("Ability_Health_skin1_level", 2);
		Get<AbilitiesShop>("AbilitiesShop").OnChange();
		Assert.Equal(2, Get<Health>("Player/Health").level);

		PlayerPrefs.SetInt("Ability_FlyAbility_skin0_bought", 1);
		Run("click SkinsButton");
		Run("click Tiles/SkinItem");
		Run("click AbilitiesButton");
		Assert.True(Get<FlyAbility>("Player/FlyAbility").active);
	}

	[Fact]
	public void AgesAreBoughtGrownWrappedAndSaved()
	{
		// 600 coins pay for two ages, 200 and then 400, leaving 0.
		PlayerPrefs.SetInt("coins", 600);
		Run("click AgesButton");
		Frames(1);
		AgeAbility age = Get<AgeAbility>("Player/AgeAbility");
		Assert.Equal("200", Text("AgesShop/Price"));
		Assert.Equal("Young", Text("AgeItem1/Name"));
		Run("click AgesShop/BuyButton");
		Assert.Equal(1, age.selected);
		Assert.True(GameScene.Find("Player/AgeAbility/Young").activeSelf);
		Assert.Equal("Young", Text("AgeItem0/Name"));
		Frames(1);
		// Buying an age also switches the current mission to the one for that age.
		Assert.Equal("Mission1", MissionManager.Instance.currentMission.name);
		Run("click AgesShop/BuyButton");
		Assert.Equal(0, manager.Coins);
		Assert.True(GameScene.Find("AgesShop/GrowButton").activeSelf);
		// Growing from the last age wraps the selection back to 0, while the bought flags stay
		// saved across the reload.
		Run("click AgesShop/GrowButton");
		Assert.Equal(0, age.selected);
		Reload();
		Assert.Equal(0, Get<AgeAbility>("Player/AgeAbility").selected);
		Assert.True(AgesShop.Instance.ageItems[2].bought);
	}

	[Fact]
	public void FreePlayShowsItsNameAndMissionModeShowsAndFadesTheTask()
	{
		Assert.Equal("Free play", Text("PauseMissionText"));
		// In free play Progress reports false. In missions mode it returns true for Kill and false
		// for TaskType.None.
		Assert.False(Mission.Progress(TaskType.Kill, 1));

		PlayerPrefs.SetInt("MissionsMode", 1);
		Reload();
		Assert.Equal("Hunt 0/3", Text("MissionText"));
		Assert.True(Mission.Progress(TaskType.Kill, 2));
		Assert.False(Mission.Progress(TaskType.None, 1));
		Assert.Equal("Hunt 2/3", Text("PauseMissionText"));
		Assert.Equal(1, Get<Text>("MissionText").color.a);
		// The task text starts fully opaque, is half faded after 175 frames, and is fully
		// transparent by 225 frames.
		Frames(175);
		Assert.InRange(Get<Text>("MissionText").color.a, 0.3f, 0.7f);
		Frames(50);
		Assert.Equal(0, Get<Text>("MissionText").color.a);
	}

	[Fact]
	public void TasksLeadToTheNextTaskAndMissionOrAGeneratedTask()
	{
		PlayerPrefs.SetInt("MissionsMode", 1);
		Reload();
		Get<Health>("Deer/Health").ApplyDamage(999, true);
		GameScene.Find("Lizard").transform.position = GameScene.Find("Player").transform.position + Vector3.forward;
		Frames(2);
		Run("click SuperAttackButton");
		Assert.Equal(0, Get<Health>("Lizard/Health").Value);
		// Only one kill has counted toward the 3 the task needs.
		Assert.Equal("Hunt 1/3", Text("MissionText"));
		// Two more kills reach 3 and complete task 0. The text moves to the next task at 0/3, and
		// the saved progress key holds the task index 1.
		Mission.Progress(TaskType.Kill, 2);
		Assert.Equal("Hunt 0/3", Text("MissionText"));
		Assert.Equal(1, PlayerPrefs.GetInt("Mission_Mission0_progress"));
		MissionManager.Instance.Restart();
		Assert.Equal(0, PlayerPrefs.GetInt("Mission_Mission0_progress"));
		Mission.Progress(TaskType.Kill, 2);
		// After Restart the saved index is 0. Reset leaves the mission on task 1 and clears that
		// task's progress.
		MissionManager.Instance.Reset();
		Assert.Equal(1, Mission.Instance.currentTask);
		Assert.Equal(0, Mission.Instance.tasks[1].progress);

		// Three kills finish the second task, which ends Mission0, raises currentLevel to 1 and
		// moves on to Mission1.
		Mission.Progress(TaskType.Kill, 3);
		Assert.Equal(1, PlayerPrefs.GetInt("currentLevel"));
		Assert.Equal("Mission1", MissionManager.Instance.currentMission.name);

		Get<AgeAbility>("Player/AgeAbility").selected = 2;
		Frames(2);
		Mission mission = Mission.Instance;
		Assert.Equal("Mission2", mission.name);
		// After 12 kills in Mission2 there are three tasks and the third is current.
		Mission.Progress(TaskType.Kill, 9);
		Mission.Progress(TaskType.Kill, 3);
		Assert.Equal(3, mission.tasks.Count);
		Assert.Equal(2, mission.currentTask);
		Assert.True(GameScene.Find("Mission2").activeSelf);

		// Choosing age 0 brings back Mission0 from its first task.
		Get<AgeAbility>("Player/AgeAbility").selected = 0;
		Frames(2);
		Assert.Equal("Mission0", Mission.Instance.name);
		Assert.Equal(0, Mission.Instance.currentTask);
	}

	[Fact]
	public void TimedAdsWaitTheIntervalWithoutDamageAndKeepTheRemainingTime()
	{
		int shown = GBNHZshow.Instance.shown;
		// With 1600 quiet frames not yet enough, damage at 1400 holds the ad off. The ad appears
		// only within the next 400 frames.
		Frames(1400);
		Get<Health>("Player/Health").ApplyDamage(1, false);
		Frames(200);
		Assert.Equal(shown, GBNHZshow.Instance.shown);
		Frames(400);
		Assert.Equal(shown + 1, GBNHZshow.Instance.shown);

		Frames(500);
		float left = AdsControl.lastFreeModeAds;
		Engine.UnloadScene();
		// The remaining time comes back from storage on load, not from the static field, so
		// zeroing it here must not change what is restored.
		AdsControl.lastFreeModeAds = 0;
		Reload();
		Assert.Equal(left, AdsControl.lastFreeModeAds, 0);

		// With the interval rate set to 1 in scene 0 and 0 in scene 1, 2000 frames in either scene
		// add no further showing.
		foreach (int scene in new[] { 0, 1 })
		{
			Engine.UnloadScene();
			GameObject root = GameScene.Build();
			GBNHZinit.rates["interval"] = 1 - scene;
			Engine.LoadScene(scene, root);
			Frames(2000);
		}
		Assert.Equal(shown + 1, GBNHZshow.Instance.shown);
	}

	[Fact]
	public void NoMoneyScreenOffersTheRewardOnlyWhenAVideoIsReady()
	{
		// With no coins, Buy fails and opens the no-money screen. The reward button appears only
		// once CoolTool.Ads is true.
		Assert.False(manager.Buy(10));
		Assert.True(GameScene.Find("NoMoneyScreen").activeSelf);
		Assert.False(GameScene.Find("RewardButton").activeSelf);
		Run("click CloseButton");
		CoolTool.Ads = true;
		manager.Buy(10);
		Assert.True(GameScene.Find("RewardButton").activeSelf);
	}

	[Fact]
	public void ContinueButtonResurrectsThroughTheRewardedVideoInFreePlay()
	{
		Get<Health>("Player/Health").ApplyDamage(500, false);
		Assert.True(GameScene.Find("ContinueButton").activeInHierarchy);
		Assert.NotNull(Get<ShopItem>("DeadAnimalImage").skinImage.texture);
		// The first click has no video available, so the state stays Lose. The second click
		// resurrects at full health, 100.
		Run("click ContinueButton");
		Assert.Equal(GameManager.GameState.Lose, manager.state);
		CoolTool.Ads = true;
		Run("click ContinueButton");
		Assert.Equal(GameManager.GameState.Game, manager.state);
		Assert.Equal(100, Get<Health>("Player/Health").Value);
		// Skip(1) drops the first logged event, so only the two events from the successful
		// continue are compared.
		Assert.Equal(new[] { "Continue game", "Use Ressurection" }, LANRIDORFlurry.Instance.events.Skip(1).Take(2));

		PlayerPrefs.SetInt("MissionsMode", 1);
		Reload();
		Get<Health>("Player/Health").ApplyDamage(500, false);
		// In missions mode the continue button stays hidden after death.
		Assert.False(GameScene.Find("ContinueButton").activeSelf);
	}

	[Fact]
	public void AnalyticsButtonsNameTheScreenTheyAreOn()
	{
		Run("click PauseButton");
		Run("click MoreGamesButton");
		Run("click RateButton");
		manager.Resume();
		manager.Lose();
		Run("click LoseMoreGamesButton");
		// The suffix follows the game state: PW after pause, LW after a loss, WW after a win.
		manager.state = GameManager.GameState.Win;
		Run("click LoseRateButton");
		manager.state = GameManager.GameState.Game;
		// In the Game state this button logs nothing, so the list holds four entries after five
		// clicks.
		Run("click LoseRateButton");
		Assert.Equal(new[] { "Tap More Games PW", "Tap Rate Game PW", "Tap More Games LW", "Tap Rate Game WW" }, LANRIDORFlurry.Instance.events.Skip(1));
	}

	[Fact]
	public void ShowHideShowsItsButtonsWhileAMenuIsOpen()
	{
		Frames(1);
		Assert.False(GameScene.Find("HomeButton").activeSelf);
		Run("click PauseButton");
		Frames(1);
		Assert.True(GameScene.Find("HomeButton").activeSelf);
		Run("click HomeButton");
		Frames(1);
		Assert.False(GameScene.Find("HomeButton").activeSelf);
	}

	[Fact]
	public void TwineDataStartsOnceWithTheActivityAndTrimmedKeys()
	{
		Reload();
		// The constructor's load and this Reload both run, yet only one com.userdata call is
		// recorded.
		Assert.Equal(new[] { "com.userdata.UserData.Init(currentActivity, currentActivity, TWINE_TAG, YOUR_TWINE_DATA_TOKEN)" }, AndroidJavaObject.calls.Where(c => c.StartsWith("com.userdata")));
	}

	[Fact]
	public void ChangingTheLanguageRelocalizesShopsAndMissions()
	{
		PlayerPrefs.SetInt("MissionsMode", 1);
		Reload();
		Run("click SkinsButton");
		Frames(1);
		LANRIDORLocalization.Instance.Language = "Russian";
		// Changing Language updates the open shop and the mission text at once, without a reload.
		Assert.Equal("Выбрано", Text("Tiles/SkinItem/State"));
		Assert.Equal(LANRIDORLocalization.Instance.GetText("SKIN_0"), Text("Tiles/SkinItem/Name"));
		Assert.NotEqual("SKIN_0", Text("Tiles/SkinItem/Name"));
		Assert.StartsWith(LANRIDORLocalization.Instance.GetText("TASK_Kill"), Text("MissionText"));
		Assert.NotEqual("Hunt 0/3", Text("MissionText"));
	}

	[Fact]
	public void CloudSkinsWithTheWrongRowCountChangeNothing()
	{
		Engine.UnloadScene();
		GameObject root = GameScene.Build();
		SkinsShop shop = GameScene.Find("SkinsShop").GetComponent<SkinsShop>();
		// Cutting the shop to two skins makes the row count wrong. Skin 1 keeps 120 instead of the
		// 100 shown in the full shop, and one error is logged.
		shop.skins = shop.skins.Take(2).ToArray();
		int errors = Debug.errorCount;
		Engine.LoadScene(1, root);
		Frames(1);
		Assert.Equal(120, shop.skins[1].price);
		Assert.Equal(errors + 1, Debug.errorCount);
	}

	[Fact]
	public void CloudPricesStopAtTheFirstGap()
	{
		// Level 3 is unset, so reading stops after level 2 and the level 4 price is ignored.
		Assert.Equal(new[] { 100, 200 }, new UpgradableCloudData { level1 = 100, level2 = 200, level4 = 400 }.Prices());
	}
}
