// The host's part: builds the game scene in code, as a Unity scene file would hold it, and loads it as scene 1.
using System.Collections.Generic;
using System.Linq;
using LANRIDOR;
using MivoNor;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class GameScene
{
	/// <summary>
	/// Holds the scene object that the current Build call creates. Animal&lt;T&gt; and the
	/// GamePrefabs holder parent themselves under it, so Build assigns it before building anything
	/// else.
	/// </summary>
	static GameObject root;

	/// <summary>
	/// Clears whatever scene Engine holds before building the next one. Build runs as the argument,
	/// after UnloadScene and before LoadScene, so each Load starts from a fresh hierarchy.
	/// </summary>
	public static void Load()
	{
		Engine.UnloadScene();
		Engine.LoadScene(1, Build());
	}

	/// <summary>
	/// Resolves a slash-separated path. The first segment is matched anywhere below each of
	/// Engine.Roots. Each later segment must be a direct child with exactly that name. For
	/// "GameManager/PauseScreen/ResumeButton", Search locates GameManager, and then PauseScreen and
	/// ResumeButton are taken from its children. If any segment has no match, the result is null.
	/// </summary>
	public static GameObject Find(string path)
	{
		string[] parts = path.Split('/');
		GameObject found = null;
		foreach (GameObject top in Engine.Roots)
		{
			// The ?? keeps the first match and skips the Search calls for the remaining roots.
			found = found ?? Search(top.transform, parts[0]);
		}
		// The loop stops as soon as a segment fails, leaving found null.
		for (int i = 1; found != null && i < parts.Length; i++)
		{
			Transform child = null;
			// The child == null condition stops at the first child with that name, so a duplicate
			// name resolves to the earlier child.
			for (int c = 0; c < found.transform.childCount && child == null; c++)
			{
				child = found.transform.GetChild(c).name == parts[i] ? found.transform.GetChild(c) : null;
			}
			found = child != null ? child.gameObject : null;
		}
		return found;
	}

	/// <summary>
	/// Searches depth-first in preorder. A node is tested before its children, so an object shadows
	/// any descendant with the same name. Returns null when nothing in the subtree matches.
	/// </summary>
	static GameObject Search(Transform tr, string name)
	{
		if (tr.name == name)
		{
			return tr.gameObject;
		}
		GameObject found = null;
		for (int c = 0; c < tr.childCount && found == null; c++)
		{
			found = Search(tr.GetChild(c), name);
		}
		return found;
	}

	/// <summary>
	/// Creates a named object, puts it under parent when one is given, and applies the local offset
	/// and active flag. A null parent leaves the object at top level.
	/// </summary>
	static GameObject Obj(string name, GameObject parent, float x = 0, float y = 0, float z = 0, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			// Parenting comes first so the localPosition set below is measured in the parent's
			// space, not the world's.
			go.transform.parent = parent.transform;
		}
		go.transform.localPosition = new Vector3(x, y, z);
		go.transform.localRotation = Quaternion.identity;
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// With trigger set to true the box only reports overlaps and does not block, which is how the
	/// Water volume and the animal Trigger children work.
	/// </summary>
	static BoxCollider Box(GameObject go, Vector3 size, Vector3 center, bool trigger = false)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.center = center;
		box.isTrigger = trigger;
		return box;
	}

	static Text Txt(string name, GameObject parent)
	{
		return Obj(name, parent).AddComponent<Text>();
	}

	/// <summary>
	/// A null onClick leaves the button without a listener from here.
	/// </summary>
	static Button Btn(string name, GameObject parent, UnityAction onClick, bool active = true)
	{
		Button button = Obj(name, parent, active: active).AddComponent<Button>();
		if (onClick != null)
		{
			button.onClick.AddListener(onClick);
		}
		return button;
	}

	/// <summary>
	/// Builds an animal directly under root at (x, 0, z), turned by yaw degrees about the world up
	/// axis. The collider is centred at size.y / 2 − 0.05. For a unit size the centre is 0.45, so
	/// the bottom sits 0.05 below the pivot. The Rigidbody, Animator and AudioSource go on the same
	/// object because Animal.Awake looks them up there.
	/// </summary>
	static T Animal<T>(string name, int side, float x, float z, float yaw, Vector3 size) where T : Animal
	{
		GameObject go = Obj(name, root, x, 0, z);
		go.transform.eulerAngles = new Vector3(0, yaw, 0);
		go.layer = LayerMask.NameToLayer("Animal");
		go.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
		// For the 0.6-sized cub the centre is 0.25, and the bottom again lands at −0.05.
		Box(go, size, new Vector3(0, size.y / 2 - 0.05f, 0));
		go.AddComponent<Animator>();
		go.AddComponent<AudioSource>();
		// root is inactive while Build runs, so under Unity's rules Animal.Awake is not called
		// here. Ability children added afterwards are still collected when the scene is activated.
		T animal = go.AddComponent<T>();
		animal.side = side;
		return animal;
	}

	/// <summary>
	/// Puts each ability on its own child object named after its type, such as "MoveAbility". This
	/// is the name a path like "Player/SprintAbility" refers to.
	/// </summary>
	static T Ab<T>(Animal animal, float refreshTime = 0.2f) where T : Ability
	{
		T ability = Obj(typeof(T).Name, animal.gameObject).AddComponent<T>();
		ability.refreshTime = refreshTime;
		return ability;
	}

	/// <summary>
	/// Stat abilities always get the default refresh time of 0.2; only their maxValue differs.
	/// </summary>
	static T Stat<T>(Animal animal, float maxValue) where T : StatAbility
	{
		T stat = Ab<T>(animal, 0.2f);
		stat.maxValue = maxValue;
		return stat;
	}

	/// <summary>
	/// Creates one child per name, in order. Index i in customs is the variant that
	/// CustomizeAbillity.SetCustom(i) turns on while it turns the others off.
	/// </summary>
	static GameObject[] Customs(CustomizeAbillity customize, params string[] names)
	{
		GameObject[] customs = new GameObject[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			customs[i] = Obj(names[i], customize.gameObject);
		}
		customize.customs = customs;
		return customs;
	}

	/// <summary>
	/// A 3×2×3 trigger box raised 0.5 above the animal's pivot. The player's swim and super attack
	/// share one of these.
	/// </summary>
	static PlayerTriggerCollider Trigger(Animal animal)
	{
		GameObject go = Obj("Trigger", animal.gameObject, 0, 0.5f, 0);
		Box(go, new Vector3(3, 2, 3), Vector3.zero, true);
		return go.AddComponent<PlayerTriggerCollider>();
	}

	/// <summary>
	/// Every shop item gets the same trio of children: an Image holding a RawImage, a Camera, and a
	/// Target transform.
	/// </summary>
	static T Item<T>(string name, GameObject parent) where T : ShopItem
	{
		T item = Obj(name, parent).AddComponent<T>();
		item.skinImage = Obj("Image", item.gameObject).AddComponent<RawImage>();
		item.camera = Obj("Camera", item.gameObject).AddComponent<Camera>();
		item.mannequinTarget = Obj("Target", item.gameObject).transform;
		return item;
	}

	/// <summary>
	/// For example, Skin(2, 350) gives name "SKIN_2", description "SKIN_2_DESC", price 350,
	/// minValue 2 and maxValue 5.
	/// </summary>
	static SkinsShop.Skin Skin(int index, int price)
	{
		return new SkinsShop.Skin { name = "SKIN_" + index, description = "SKIN_" + index + "_DESC", price = price, minValue = index, maxValue = 3 + index };
	}

	/// <summary>
	/// Age declares no fields, so the asset name is the only thing that tells ages apart. The ages
	/// shop also reuses it as each item's description.
	/// </summary>
	static Age NewAge(string name)
	{
		Age age = ScriptableObject.CreateInstance<Age>();
		age.name = name;
		return age;
	}

	/// <summary>
	/// Wires every reference between components while root is still inactive, so each field is set
	/// before any script's Awake or Start can read it. Returns root, still inactive, for
	/// Engine.LoadScene.
	/// </summary>
	public static GameObject Build()
	{
		GBNHZinit.delays["interval"] = 30;
		GBNHZinit.rates["interval"] = 1;
		root = new GameObject("Scene");
		// Deactivating root first means nothing added below it runs its Awake during the build.
		root.SetActive(false);
		// The player's AgeAbility, the mannequin's AgeAbility and the ages shop all share this one
		// list. Index 0 to 2 lines up with the "Cub", "Young" and "Adult" customs.
		List<Age> ages = new List<Age> { NewAge("AGE_CUB"), NewAge("AGE_YOUNG"), NewAge("AGE_ADULT") };
		int ground = LayerMask.NameToLayer("Ground");

		// Services and managers the scene's scripts find by type.
		Obj("Localization", root).AddComponent<LANRIDORLocalization>();
		Obj("Flurry", root).AddComponent<LANRIDORFlurry>();
		Obj("StartTwineData", root).AddComponent<StartTwineData>().twineDataTag = " TWINE_TAG\\n";

		// The world: ground, sea floor under a water volume, a wall and the roof of a home.
		GameObject land = Obj("Ground", root, -5, -2, 0);
		land.layer = ground;
		// The 50×4×60 ground box is centred 2 below the origin and 5 to the left. Its top is at y
		// = 0, and it spans x from −30 to 20.
		Box(land, new Vector3(50, 4, 60), Vector3.zero);
		GameObject seaFloor = Obj("SeaFloor", root, 40, -3.5f, 0);
		seaFloor.layer = ground;
		// The sea floor's top is at y = −3, covering x from 20 to 60, the stretch just past the
		// land's edge.
		Box(seaFloor, new Vector3(40, 1, 60), Vector3.zero);
		GameObject water = Obj("Water", root, 40, -1.5f, 0);
		water.layer = LayerMask.NameToLayer("Water");
		// The water fills y from −3 to 0 over that stretch, so its surface is level with the land.
		// As a trigger, it lets animals pass into it.
		Box(water, new Vector3(40, 3, 60), Vector3.zero, true);
		// The wall spans x from −12.5 to −11.5 and y from 0 to 4. The lizard at x = −9 with yaw
		// −90 faces toward it.
		Box(Obj("Wall", root, -12, 2, 0), new Vector3(1, 4, 10), Vector3.zero);
		GameObject roof = Obj("HomeRoof", root, -20, 3, 0);
		roof.layer = LayerMask.NameToLayer("InHome");
		// The roof lies 3 above ground at x = −20 and is given the "InHome" layer.
		Box(roof, new Vector3(6, 0.2f, 6), Vector3.zero);
		GameObject bots = Obj("BotManager", root);
		// The four waypoints are children of BotManager, so their coordinates are local to its
		// position at the origin.
		bots.AddComponent<BotManager>().wayPoints = new[] { Obj("WayPoint0", bots, 15, 0, 15).transform, Obj("WayPoint1", bots, -5, 0, 15).transform, Obj("WayPoint2", bots, 15, 0, -5).transform, Obj("WayPoint3", bots, 5, 0, 5).transform };

		// The player and its abilities.
		GameObject ui = Obj("UI", root);
		// The player starts at x = 16, 4 units short of the shore at x = 20. Yaw 90 faces it along
		// +x, toward the water.
		Player player = Animal<Player>("Player", 0, 16, 0, 90, Vector3.one);
		PlayerTriggerCollider playerTrigger = Trigger(player);
		Health health = Stat<Health>(player, 100);
		health.attackedSound = new AudioClip { name = "attacked" };
		health.deathSound = new AudioClip { name = "death" };
		Stat<Satiety>(player, 100);
		Stat<WaterStat>(player, 100);
		Stat<Sleepinness>(player, 100);
		Stat<Endurance>(player, 100);
		// Movement abilities use a refresh time of 0.02, a tenth of the 0.2 default the other
		// abilities get.
		MoveAbility move = Ab<MoveAbility>(player, 0.02f);
		AttackAbility attack = Ab<AttackAbility>(player);
		SprintAbility sprint = Ab<SprintAbility>(player);
		// Eleven multipliers, rising from 1.5 to 4 in steps of 0.25.
		sprint.perLevelSpeedMultipliers = new[] { 1.5f, 1.75f, 2f, 2.25f, 2.5f, 2.75f, 3f, 3.25f, 3.5f, 3.75f, 4f };
		sprint.SpeedUpParticle = Obj("SpeedUpParticle", sprint.gameObject).AddComponent<ParticleSystem>();
		sprint.button = Btn("SprintButton", ui, sprint.Enable);
		WaterSurfAbility surf = Ab<WaterSurfAbility>(player, 0.02f);
		surf.layerMask = LayerMask.GetMask("Water", "Ground");
		SwimAbility swim = Ab<SwimAbility>(player, 0.02f);
		swim.rotateToGround = false;
		swim.trigger = playerTrigger;
		// The dive button starts hidden and calls swim.Activate when clicked.
		swim.diveButton = Btn("DiveButton", ui, swim.Activate, false).gameObject;
		// The swim controls start hidden. Their Up and Stop buttons call swim.Up with true and
		// false.
		swim.controls = Obj("SwimControls", ui, active: false);
		Btn("UpButton", swim.controls, () => swim.Up(true));
		Btn("StopButton", swim.controls, () => swim.Up(false));
		// The abilities swim switches off are listed explicitly. Here they are the player's move,
		// attack, sprint and surf. The wolf's list, by contrast, is empty.
		swim.abilitiesToDeactivate = new List<Ability> { move, attack, sprint, surf };
		FlyAbility fly = Ab<FlyAbility>(player);
		fly.rotateToGround = false;
		SuperAttackAbility superAttack = Ab<SuperAttackAbility>(player);
		superAttack.triggerCollider = playerTrigger;
		superAttack.button = Btn("SuperAttackButton", ui, null);
		// The cooldown is given the button directly. Without it, ButtonCoolDown falls back to
		// GetComponent on its own object the first time SetTimer runs.
		superAttack.buttonCoolDown = superAttack.button.gameObject.AddComponent<ButtonCoolDown>();
		superAttack.buttonCoolDown.button = superAttack.button;
		Ab<SleepAbility>(player);
		CustomizeAbillity skin = Ab<CustomizeAbillity>(player);
		Customs(skin, "Skin0", "Skin1", "Skin2");
		AgeAbility age = Ab<AgeAbility>(player);
		age.ages = ages;
		// The age customs are listed in the same order as ages, so the index of the selected age
		// is also the index of the visible variant.
		Customs(age, "Cub", "Young", "Adult");
		GetAllysAbility family = Ab<GetAllysAbility>(player);
		// One ally and one child, which matches the single cub built below.
		family.alliesCount = 1;
		family.childsCount = 1;

		// The animals: an ally cub, a peaceful deer, a wall-climbing lizard, an aggressive wolf and a human.
		Animal cub = Animal<Animal>("AllyCub", 0, 13, 2, 0, Vector3.one * 0.6f);
		// The cub has 30 health and shares side 0 with the player.
		Stat<Health>(cub, 30);
		Ab<MoveAbility>(cub, 0.02f);
		AllyAbility ally = Ab<AllyAbility>(cub);
		ally.isAlly = true;
		family.allies = new List<AllyAbility> { ally };
		// The cub is listed as the player's ally and also points back to the player's
		// GetAllysAbility as its parent.
		Ab<ChildAbility>(cub).parent = family;

		// The deer is on side 1. Its PeacefulAbility is given a refresh time of 2, the largest in
		// the scene.
		Animal deer = Animal<Animal>("Deer", 1, 8, 8, 0, Vector3.one);
		Stat<Health>(deer, 50);
		Ab<MoveAbility>(deer, 0.02f);
		Ab<PathFindAbility>(deer, 0.1f);
		Ab<PeacefulAbility>(deer, 2);

		Animal lizard = Animal<Animal>("Lizard", 1, -9, 0, -90, Vector3.one * 0.5f);
		Stat<Health>(lizard, 20);
		// The lizard uses WallMoveAbility instead of MoveAbility. It casts rays 0.6 long against
		// the Default and Ground layers.
		WallMoveAbility wallMove = Ab<WallMoveAbility>(lizard, 0.02f);
		wallMove.raycastMask = LayerMask.GetMask("Default", "Ground");
		wallMove.raycastLength = 0.6f;
		wallMove.moveSpeed = 1;
		Ab<PathFindAbility>(lizard, 0.1f);
		Ab<PeacefulAbility>(lizard, 1);

		// The wolf is on side 2. It gets its own Trigger for swimming, and its swim switches off
		// none of its other abilities.
		Animal wolf = Animal<Animal>("Wolf", 2, -5, -10, 0, Vector3.one);
		Stat<Health>(wolf, 100);
		Ab<MoveAbility>(wolf, 0.02f);
		SwimAbility wolfSwim = Ab<SwimAbility>(wolf, 0.02f);
		wolfSwim.rotateToGround = false;
		wolfSwim.trigger = Trigger(wolf);
		wolfSwim.abilitiesToDeactivate = new List<Ability>();
		Ab<PathFindAbility>(wolf, 0.1f);
		Ab<AgressiveAbility>(wolf, 0.5f);
		Ab<ChangeMoveTypeAbility>(wolf, 0.2f);

		// The man is on side 3, the only animal with ManAbility.
		Animal man = Animal<Animal>("Man", 3, 5, -15, 0, Vector3.one);
		Stat<Health>(man, 60);
		Ab<MoveAbility>(man, 0.02f);
		Ab<PathFindAbility>(man, 0.1f);
		Ab<ManAbility>(man, 0.5f);

		// The mannequin prefab the shops copy, kept outside the scene like a prefab asset.
		GameObject prefabs = Obj("Prefabs", null, active: false);
		// The mannequin sits under the inactive Prefabs holder, outside root, so it does not Awake
		// as part of the scene. When an Animal.Awake runs for it, its abilities are marked inMenu.
		Mannequin mannequin = Obj("Mannequin", prefabs).AddComponent<Mannequin>();
		// The mannequin gets an Animator but no Rigidbody or AudioSource. Animal.Awake leaves
		// those fields unset when nothing is found.
		mannequin.gameObject.AddComponent<Animator>();
		mannequin.mainCustomize = Ab<CustomizeAbillity>(mannequin);
		Customs(mannequin.mainCustomize, "Skin0", "Skin1", "Skin2");
		AgeAbility mannequinAge = Ab<AgeAbility>(mannequin);
		mannequinAge.ages = ages;
		Customs(mannequinAge, "Cub", "Young", "Adult");
		Ab<SprintAbility>(mannequin);
		// GamePrefabs.Instance hands this mannequin reference to whatever looks it up by type.
		Obj("GamePrefabs", root).AddComponent<GamePrefabs>().mannequin = mannequin;

		// The interface.
		UIController uiController = ui.AddComponent<UIController>();
		uiController.damageFader = Obj("DamageFader", ui).AddComponent<Image>();
		// White with alpha 0, so the fader starts fully transparent.
		uiController.damageFader.color = new Color(1, 1, 1, 0);
		GameObject gm = Obj("GameManager", root);
		GameManager manager = gm.AddComponent<GameManager>();
		// Setting GameManager.Coins writes to this text. GameManager.Start assigns Coins to itself
		// to show the saved total.
		manager.coinsText = Txt("Coins", ui);
		GameSceneFlurryEvents flurryEvents = gm.AddComponent<GameSceneFlurryEvents>();
		Btn("PauseButton", ui, manager.Pause);

		// The pause screen starts hidden. GameManager.Pause and Resume switch it on and off.
		manager.pauseScreen = Obj("PauseScreen", gm, active: false);
		Btn("ResumeButton", manager.pauseScreen, manager.Resume);
		Btn("MoreGamesButton", manager.pauseScreen, flurryEvents.MoreGamesButtonClick);
		Btn("RateButton", manager.pauseScreen, flurryEvents.ReviewButtonClick);

		// GameManager.Lose turns the lose screen on, and Resurrect turns it off again.
		manager.loseScreen = Obj("LoseScreen", gm, active: false);
		Btn("LoseMoreGamesButton", manager.loseScreen, flurryEvents.MoreGamesButtonClick);
		Btn("LoseRateButton", manager.loseScreen, flurryEvents.ReviewButtonClick);
		// The continue button gets no listener here. GBNHZbtnReward and CheckContinueButton are
		// added to its object instead.
		Button continueButton = Btn("ContinueButton", manager.loseScreen, null);
		continueButton.gameObject.AddComponent<GBNHZbtnReward>().rewardType = 1;
		continueButton.gameObject.AddComponent<CheckContinueButton>().DeadAnimalImage = Item<ShopItem>("DeadAnimalImage", manager.loseScreen);

		// GameManager.Buy turns the no-money screen on when coins fall short. The CloseButton
		// below hides it again.
		manager.noMoneyScreen = Obj("NoMoneyScreen", gm, active: false);
		NoMoneyController noMoney = manager.noMoneyScreen.AddComponent<NoMoneyController>();
		noMoney.rewardBtn = Btn("RewardButton", manager.noMoneyScreen, null).gameObject;
		Btn("CloseButton", manager.noMoneyScreen, () => manager.noMoneyScreen.SetActive(false));

		// The three shops.
		GameObject skinsPanel = Obj("SkinsShop", gm, active: false);
		SkinsShop skins = skinsPanel.AddComponent<SkinsShop>();
		skins.customizeName = "CustomizeAbillity";
		skins.customize = skin;
		skins.mainShop = true;
		skins.useCloudData = true;
		skins.otherItems = new List<ShopItem>();
		skins.otherCustomizeAbillities = new List<CustomizeAbillity>();
		// Three skins: the first is free, and the others cost 120 and 350.
		skins.skins = new[] { Skin(0, 0), Skin(1, 120), Skin(2, 350) };
		// A single tile is built under "Tiles" and stored as templateSkin. Its own Button calls
		// Select.
		SkinShopItem tile = Item<SkinShopItem>("SkinItem", Obj("Tiles", skinsPanel));
		tile.priceText = Txt("Price", tile.gameObject);
		tile.stateText = Txt("State", tile.gameObject);
		tile.skinName = Txt("Name", tile.gameObject);
		tile.descriptionText = Txt("Description", tile.gameObject);
		tile.shop = skins;
		tile.gameObject.AddComponent<Button>().onClick.AddListener(tile.Select);
		skins.templateSkin = tile;

		GameObject abilitiesPanel = Obj("AbilitiesShop", gm, active: false);
		abilitiesPanel.AddComponent<AbilitiesShop>().useCloudData = true;
		// Each name must equal the exact runtime type name of an ability on the player. If none
		// matches, First at the upgrade.ability assignment throws and Build stops.
		foreach (string name in new[] { "Health", "Endurance", "SprintAbility", "SuperAttackAbility" })
		{
			UpgradableAbility upgrade = Obj(name, abilitiesPanel).AddComponent<UpgradableAbility>();
			upgrade.abilityTypeName = name;
			// The true argument includes abilities on inactive children. The match is by exact
			// type name, so a subclass with another name is not picked.
			upgrade.ability = player.GetComponentsInChildren<Ability>(true).First(a => a.GetType().Name == name);
			// Three upgrade levels, costing 50, 100 and 200.
			upgrade.levelsPrices = new[] { 50, 100, 200 };
			upgrade.bar = Obj("Bar", upgrade.gameObject).AddComponent<Bar>();
			upgrade.bar.fill = Obj("Fill", upgrade.bar.gameObject).AddComponent<Image>();
			upgrade.buyButton = Btn("BuyButton", upgrade.gameObject, upgrade.Upgrade).gameObject;
			upgrade.priceText = Txt("Price", upgrade.gameObject);
			upgrade.nameText = Txt("Name", upgrade.gameObject);
		}
		// Flying is sold once for 500 rather than upgraded. Its buyButton is a plain object with
		// no Button component.
		BuyableAbility buyable = Obj("FlyAbility", abilitiesPanel).AddComponent<BuyableAbility>();
		buyable.abilityTypeName = "FlyAbility";
		buyable.ability = fly;
		buyable.price = 500;
		buyable.buyButton = Obj("BuyButton", buyable.gameObject);
		buyable.priceText = Txt("Price", buyable.gameObject);

		GameObject agesPanel = Obj("AgesShop", gm, active: false);
		AgesShop agesShop = agesPanel.AddComponent<AgesShop>();
		agesShop.customizeName = "AgeAbility";
		agesShop.ageAbility = age;
		agesShop.ageItems = new AgesShop.AgeItem[3];
		agesShop.ageShopItems = new AgesShopItem[3];
		for (int i = 0; i < 3; i++)
		{
			// Prices come out as 0, 200 and 400. Each description is the age's asset name, for
			// example "AGE_YOUNG".
			agesShop.ageItems[i] = new AgesShop.AgeItem { age = ages[i], price = i * 200, description = ages[i].name };
			AgesShopItem item = Item<AgesShopItem>("AgeItem" + i, agesPanel);
			item.ageName = Txt("Name", item.gameObject);
			item.descriptionText = Txt("Description", item.gameObject);
			agesShop.ageShopItems[i] = item;
		}
		// Both the buy and grow buttons call UpgradeAge.
		agesShop.buttonBuy = Btn("BuyButton", agesPanel, agesShop.UpgradeAge).gameObject;
		agesShop.buttonGrow = Btn("GrowButton", agesPanel, agesShop.UpgradeAge).gameObject;
		agesShop.priceText = Txt("Price", agesPanel);
		// The order here sets the indices used below: 0 is skins, 1 is abilities and 2 is ages.
		// GameManager.Start still initializes the SkinsShop first whatever its position.
		manager.shopPanels = new ShopPanel[] { skins, abilitiesPanel.GetComponent<AbilitiesShop>(), agesShop };
		Btn("SkinsButton", ui, () => manager.OpenShop(0));
		Btn("AbilitiesButton", ui, () => manager.OpenShop(1));
		Btn("AgesButton", ui, () => manager.OpenShop(2));
		Btn("CloseShopButton", ui, manager.CloseShop);

		// Missions, one for each age.
		GameObject missions = Obj("MissionManager", root);
		MissionManager missionManager = missions.AddComponent<MissionManager>();
		missionManager.availableTasks = new[] { TaskType.Kill };
		missionManager.missionName = Txt("MissionText", ui);
		missionManager.pauseMissionName = Txt("PauseMissionText", manager.pauseScreen);
		missionManager.anountKilledText = Txt("KilledText", ui);
		missionManager.arrow = Obj("Arrow", ui);
		// Mission i gets a first task with argument i + 1 (1, 2, then 3) and a second task with 1.
		for (int i = 0; i < 3; i++)
		{
			Mission mission = Obj("Mission" + i, missions).AddComponent<Mission>();
			mission.tasks = new List<Task> { new Task(TaskType.Kill, i + 1), new Task(TaskType.Kill, 1) };
			// launchNext is true for missions 0 and 1, and false for the last one.
			mission.launchNext = i < 2;
		}

		GameObject ads = Obj("AdsControl", root);
		// GameManager.Start calls AdsControl.Instance.Init, which needs this object in the scene.
		ads.AddComponent<AdsControl>().totem = Obj("Totem", ads);
		ShowHide showHide = Obj("ShowHide", ui).AddComponent<ShowHide>();
		// Five panels are listed: pause, lose, and the three shops.
		showHide.menu = new[] { manager.pauseScreen, manager.loseScreen, skinsPanel, abilitiesPanel, agesPanel };
		// The home button starts hidden and calls manager.Resume. The sound and share entries are
		// plain inactive objects with no Button.
		showHide.btn1 = Btn("HomeButton", ui, manager.Resume, false).gameObject;
		showHide.btn2 = Obj("SoundButton", ui, active: false);
		showHide.btn3 = Obj("ShareButton", ui, active: false);
		return root;
	}
}
