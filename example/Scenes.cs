// The engine's part: builds each scene, Resources prefab and pool in code, wired as the scene
// files would hold them (scene files are not written). Program.cs and the tests use these builders.
using System;
using System.Net.Http;
using UnityEngine;

/// <summary>
/// Setup gives World a builder for each scene name plus the Resources builder, and Program calls it
/// before it loads SplashScene. Every builder below creates its objects from nothing, so loading a
/// scene twice builds a fresh copy each time.
/// </summary>
public static class Scenes
{
	/// <summary>The HUD joystick's class; CNTouchpad unless a test asks for the throwable one.</summary>
	public static Type JoystickType = typeof(CNTouchpad);

	/// <summary>Registers the scenes and Resources prefabs; the servers are reached through the local file server.</summary>
	public static void Setup(ConfigFileServer server)
	{
		// Every HttpClient request in the process now goes to the local server in proxy form. The
		// server keys its answer on the request's host and path, which is how the
		// game-config.example file that Program puts is found.
		HttpClient.DefaultProxy = server.Proxy;
		CrossAdsManager.configHost = server.Url;
		World.RegisterScene("SplashScene", Splash);
		World.RegisterScene(Const.SCENE_HOME, Home);
		World.RegisterScene(Const.SCENE_LOADING, Loading);
		// All four map scenes share the one Map builder, so they get identical layouts.
		foreach (var map in new[] { Const.SCENE_CEMETARY, Const.SCENE_FACTORY, Const.SCENE_PRISON, Const.SCENE_HOPITAL })
			World.RegisterScene(map, Map);
		// Resources here is this class's builder method below, not UnityEngine.Resources; inside
		// Scenes the method name hides the type.
		World.Build(Resources);
	}

	#region Helpers
	/// <summary>
	/// Sets the parent before the position, so x and y are local to the parent (or world values
	/// when parent is null), and z is always 0. Activation is set last, after the transform is
	/// placed.
	/// </summary>
	public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
	{
		var go = new GameObject(name);
		// Passing false keeps the local values as given rather than preserving a world position.
		if (parent != null) go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, 0);
		go.SetActive(active);
		return go;
	}

	public static T Add<T>(string name, Transform parent = null, float x = 0, float y = 0, bool active = true) where T : Component
	{
		return Obj(name, parent, x, y, active).AddComponent<T>();
	}

	static UILabel Label(string name, Transform parent) { return Add<UILabel>(name, parent); }

	/// <summary>
	/// With colliderEnabled false the button gets its BoxCollider in a disabled state; the gun and
	/// item slot buttons are built that way.
	/// </summary>
	static UIButton Button(string name, Transform parent, bool colliderEnabled = true)
	{
		var button = Add<UIButton>(name, parent);
		button.gameObject.AddComponent<BoxCollider>().enabled = colliderEnabled;
		return button;
	}

	/// <summary>A panel with its show/hide tween; panels hide without being destroyed, popups are destroyed.</summary>
	static T Panel<T>(string name, Transform parent, bool active = false, bool destroyOnHide = false) where T : BaseUIManager
	{
		// Panels start inactive unless asked otherwise, so only the panel a scene shows first
		// (splash, home) is built active.
		var go = Obj(name, parent, 0, 0, active);
		var tween = go.AddComponent<UITweener>();
		tween.duration = 0.25f;
		var panel = go.AddComponent<T>();
		panel.tweens = new[] { tween };
		panel.detroyOnHide = destroyOnHide;
		return panel;
	}

	/// <summary>
	/// Calls make with 0, 1, … count-1 in order, so objects are created in index order; a count of
	/// 0 gives an empty array.
	/// </summary>
	static T[] Many<T>(int count, Func<int, T> make)
	{
		var list = new T[count];
		for (int i = 0; i < count; i++) list[i] = make(i);
		return list;
	}

	/// <summary>
	/// The MainCamera tag is what lets Camera.main find this camera, which the joystick base class
	/// falls back to when it has no camera above it.
	/// </summary>
	static Camera MainCamera(float x = 0)
	{
		var cam = Add<Camera>("Main Camera", null, x, 0);
		cam.tag = "MainCamera";
		// Overrides the z of 0 that Obj set, putting the camera at -10 in front of the objects,
		// which are all built at z 0.
		cam.transform.position = new Vector3(x, 0, -10);
		cam.gameObject.AddComponent<tk2dUICamera>();
		return cam;
	}

	/// <summary>
	/// Returns the same object, so the caller can keep adding components to what it registered.
	/// </summary>
	static GameObject Prefab(SpawnPool pool, GameObject go)
	{
		pool.RegisterPrefab(go);
		return go;
	}
	#endregion

	/// <summary>
	/// Popups are built active with destroyOnHide set. Each is registered by name as a standalone
	/// object, not placed in a scene.
	/// </summary>
	static void Resources()
	{
		foreach (var name in new[] { "Popup1Manager", "PopupManager" })
		{
			var popup = name == "PopupManager" ? (BaseUIManager)Panel<PopupManager>(name, null, true, true) : Panel<Popup1Manager>(name, null, true, true);
			var labels = new[] { Label("Title", popup.transform), Label("Content", popup.transform) };
			// The two popup classes are filled through their own fields, so the pattern match
			// decides which class's title and content fields receive the labels.
			if (popup is PopupManager p2) { p2.titleLabel = labels[0]; p2.contentLable = labels[1]; }
			else { ((Popup1Manager)popup).titleLabel = labels[0]; ((Popup1Manager)popup).contentLable = labels[1]; }
			World.RegisterResource(name, popup.gameObject);
		}
		var popup3 = Panel<Popup3Manager>("Popup3Manager", null, true, true);
		popup3.titleLabel = Label("Title", popup3.transform);
		popup3.coinLabel = Label("Coin", popup3.transform);
		popup3.gemLabel = Label("Gem", popup3.transform);
		popup3.contentLable = Label("Content", popup3.transform);
		World.RegisterResource("Popup3Manager", popup3.gameObject);

		var item = Add<CrossAdsItem>("CrossAdsItem");
		item.icon = Add<UITexture>("Icon", item.transform);
		item.title = Label("Title", item.transform);
		item.description = Label("Description", item.transform);
		// The item is made a prefab before the manager stores it as its item template.
		World.MakePrefab(item.gameObject);
		var ads = Add<CrossAdsManager>("CrossAdsManager");
		ads.crossAdsGrid = Add<UIGrid>("Grid", ads.transform);
		ads.crossAdsItemPrefab = item;
		ads.adsIcon = Add<UITexture>("FloatAds", ads.transform);
		ads.adsIcon.gameObject.AddComponent<BoxCollider2D>();
		ads.adsScroolView = Obj("ScrollView", ads.transform);
		World.RegisterResource("CrossAdsManager", ads.gameObject);

		var ga = Add<GoogleAnalyticManager>("GAv3");
		ga.googleAnalytic = ga.gameObject.AddComponent<GoogleAnalyticsV3>();
		ga.screen = ga.gameObject.AddComponent<ScreenTrack>();
		World.RegisterResource("GAv3", ga.gameObject);
	}

	static void Splash()
	{
		MainCamera();
		// Splash is active at once; the QuitManager under it starts hidden, because Panel defaults
		// to inactive.
		var splash = Panel<SplashManager>("SplashManager", null, true);
		splash.toggleMusicActive = Obj("MusicOn", splash.transform);
		splash.toggleMusicDisable = Obj("MusicOff", splash.transform);
		splash.toggleSoundActive = Obj("SoundOn", splash.transform);
		splash.toggleSoundDisable = Obj("SoundOff", splash.transform);
		splash.quitManager = Panel<QuitManager>("QuitManager", splash.transform);
	}

	static void Home()
	{
		MainCamera();
		// The home pool holds only the GunItem and EquipItem prefabs that the shop grids use.
		var pool = Add<SpawnPool>("HomePool");
		pool.poolName = Const.POOLNAME_HOME;
		var gunItem = Prefab(pool, Obj("GunItem")).AddComponent<GunItem>();
		gunItem.gameObject.AddComponent<UIButton>();
		gunItem.gunIcon = Add<UISprite>("Icon", gunItem.transform);
		gunItem.lockIcon = Obj("Lock", gunItem.transform);
		gunItem.equipIcon = Obj("Equip", gunItem.transform);
		gunItem.costLable = Label("Cost", gunItem.transform);
		var equipItem = Prefab(pool, Obj("EquipItem")).AddComponent<EquipItem>();
		equipItem.gameObject.AddComponent<UIButton>();
		equipItem.itemIcon = Add<UISprite>("Icon", equipItem.transform);
		equipItem.lockIcon = Obj("Lock", equipItem.transform);
		equipItem.equipIcon = Obj("Equip", equipItem.transform);
		equipItem.costLable = Label("Cost", equipItem.transform);

		// Home is the one active panel; shop, gun, item and mission panels under it start hidden.
		var home = Panel<HomeManager>("HomeManager", null, true);
		var t = home.transform;
		home.cemetaryPosition = Obj("Cemetary", t, -300, 100).transform;
		home.factoryPosition = Obj("Factory", t, -100, 150).transform;
		home.prisonPosition = Obj("Prison", t, 100, 150).transform;
		home.hopitalPosition = Obj("Hopital", t, 300, 100).transform;
		home.hopitalPosition2 = Obj("Hopital2", t, 300, -100).transform;
		// The five mode markers start inactive.
		home.KillTargetMode = Obj("KillTargetMode", t, 0, 0, false).transform;
		home.EarnMoneyMode = Obj("EarnMoneyMode", t, 0, 0, false).transform;
		home.ProtectMode = Obj("ProtectMode", t, 0, 0, false).transform;
		home.RunTargetMode = Obj("RunTargetMode", t, 0, 0, false).transform;
		home.AliveTargetTimeMode = Obj("AliveTargetTimeMode", t, 0, 0, false).transform;
		home.coinLabel = Label("Coin", t);
		home.gemLabel = Label("Gem", t);
		home.dayLabel = Label("Day", t);
		// One equipment panel object is shared: it is given to both the gun manager and the item
		// manager.
		var equipmentPanel = Obj("EquipmentPanel", t, 0, 0, false);

		var shop = home.shopManager = Panel<ShopManager>("ShopManager", t);
		// Each tuple is (sku, costValue, realCostValue, money type). For example, coin_pack_2 sets
		// costValue 50000 and realCostValue 3.99 with Money.Coin.
		var packs = new[] { ("coin_pack_1", 10000f, 0.99f, Money.Coin), ("coin_pack_2", 50000f, 3.99f, Money.Coin), ("gem_pack_1", 20f, 0.99f, Money.Gem), ("gem_pack_2", 100f, 3.99f, Money.Gem) };
		shop.itemList = Many(packs.Length, i =>
		{
			// Items are laid out every 150 units, at x 0, 150, 300 and 450.
			var shopItem = Add<ShopItem>(packs[i].Item1, shop.transform, 150 * i);
			shopItem.cost = Label("Cost", shopItem.transform);
			shopItem.icon = Add<UISprite>("Icon", shopItem.transform);
			shopItem.realCost = Label("RealCost", shopItem.transform);
			(shopItem.sku, shopItem.costValue, shopItem.realCostValue, shopItem.itemType) = packs[i];
			return shopItem;
		});

		var gun = home.gunManager = Panel<GunManager>("GunManager", t);
		var g = gun.transform;
		gun.gunNume = Label("Name", g); gun.power = Label("Power", g); gun.fireRate = Label("FireRate", g); gun.capacity = Label("Capacity", g);
		gun.speed = Label("Speed", g); gun.penetration = Label("Penetration", g); gun.bulletCost = Label("BulletCost", g); gun.unlockDay = Label("UnlockDay", g);
		gun.buyButton = Button("Buy", g); gun.equipButton = Button("Equip", g); gun.unequipButton = Button("Unequip", g);
		// Three hidden icons at x 0, 100 and 200, y -200. The icons, slot buttons and gunSlotFull
		// all have length 3 and share indexes.
		gun.gunIcons = Many(3, i => Add<UISprite>("GunIcon" + i, g, 100 * i, -200, false));
		// The slot buttons start with their colliders disabled.
		gun.slotButton = Many(3, i => Button("GunSlot" + i, g, false));
		gun.gunSlotFull = new bool[3];
		gun.EquipmentPanel = equipmentPanel;
		gun.currentSelectItem = Obj("Selection", g).transform;
		gun.gunGrid = Add<UIGrid>("Grid", g);

		var items = home.itemManager = Panel<ItemManager>("ItemManager", t);
		var it = items.transform;
		items.description = Label("Description", it); items.itemName = Label("Name", it);
		items.buyButton = Button("Buy", it); items.equipButton = Button("Equip", it); items.equipMoreButton = Button("EquipMore", it); items.unequipButton = Button("Unequip", it);
		items.EquipmentPanel = equipmentPanel;
		items.itemGrid = Add<UIGrid>("Grid", it);
		// The same three-slot layout as the gun panel, plus a label per slot. itemSlotFull must
		// keep the same length.
		items.itemIcons = Many(3, i => Add<UISprite>("ItemIcon" + i, it, 100 * i, -200, false));
		items.slotButton = Many(3, i => Button("ItemSlot" + i, it, false));
		items.slotLabel = Many(3, i => Label("SlotLabel" + i, it));
		items.itemSlotFull = new bool[3];
		items.currentSelectItem = Obj("Selection", it).transform;

		var mission = home.missionManager = Panel<MissionManager>("MissionManager", t);
		mission.description = Label("Description", mission.transform);
		mission.coinReward = Label("Reward", mission.transform);
		mission.dayLabel = Label("Day", mission.transform);
	}

	static void Loading()
	{
		MainCamera();
		Add<LoadingManager>("LoadingManager").loadingLebel = Label("Label", null);
	}

	/// <summary>
	/// These tables are indexed by zombie 0–5, matching ZombieType Zombie1–Zombie6. For example,
	/// index 3 (Zombie4) gets hp 120, power 20 and speed 4.
	/// </summary>
	static readonly float[] zombieHp = { 40, 60, 80, 120, 100, 150 };
	static readonly float[] zombiePower = { 10, 12, 15, 20, 25, 30 };
	static readonly float[] zombieSpeed = { 1.2f, 1f, 1.7f, 4f, 1.5f, 1.8f };

	static void Map()
	{
		var player = Add<Player>("Player", null, 0, -1);
		player.tag = Const.TAG_PLAYER;
		player.gameObject.AddComponent<SkeletonAnimation>();
		// Zero gravity keeps bodies from falling, so they stay on their built y.
		player.gameObject.AddComponent<Rigidbody2D>().gravityScale = 0;
		player.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1, 2);
		player.speed = 2;
		player.gunTip = Add<BoneFollower>("GunTip", player.transform, 0.8f, 0.2f);
		player.shellShot = Add<BoneFollower>("ShellShot", player.transform, 0.3f, 0.3f);
		player.shotTip = Add<BoneFollower>("ShotTip", player.transform, 0.8f, 0.2f);
		player.bulletShellTip = Add<BoneFollower>("BulletShellTip", player.transform, 0.3f, 0.3f);
		player.itemMesh = Add<MeshRenderer>("ItemIcon", player.transform, 0, 1.5f);
		// The item icon above the player starts with its renderer disabled.
		player.itemMesh.enabled = false;
		player.itemIcon = player.itemMesh.gameObject.AddComponent<tk2dSprite>();

		var cam = MainCamera();
		var follow = cam.gameObject.AddComponent<CameraFollow>();
		follow.minXAndY = Vector2.zero;
		// The camera may follow only along x, from 0 to 100, at y 0; 100 is also where the right
		// limit stands.
		follow.maxXAndY = new Vector2(100, 0);
		follow.xMargin = 0;
		var layers = Many(2, i => Add<LayerManager>(i == 0 ? "Background" : "Foreground"));
		// Both layers follow the same CameraFollow. Background (index 0) gets slowdownRatio 10;
		// Foreground (index 1) gets 2 and the behind-player flag.
		for (int i = 0; i < layers.Length; i++) { layers[i].cameraFollow = follow; layers[i].isBehindPlayerLayer = i == 1; layers[i].slowdownRatio = i == 0 ? 10 : 2; }
		var tracker = Add<MouseTracker>("MouseTracker", cam.transform, 0, -2.5f);
		// As a child of the camera at y -2.5, the 9.6 × 1.4 tracker strip moves with the view.
		tracker.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(9.6f, 1.4f);

		// The HUD is a child of the main camera, so it scrolls with it; only the joystick sits
		// under the separate HUD camera.
		var hud = Add<HudManager>("HudManager", cam.transform);
		var h = hud.transform;
		hud.player = player;
		// The joystick sits under a HUD camera that does not scroll, so a still finger reads as still.
		var hudCamera = Add<Camera>("HUD Camera", null, 0, 0);
		// The non-generic AddComponent result is cast, so JoystickType must derive from
		// CNAbstractController. Its parent walk finds the HUD camera. With the default 4 × 4 zone
		// at (-3, -2), a touch counts when it lands within x -5..-1 and y -4..0 of that camera's
		// world.
		hud.JoyStickController = (CNAbstractController)Obj("Joystick", hudCamera.transform, -3, -2).AddComponent(JoystickType);
		hud.reloadButtonMesh = Add<MeshRenderer>("Reload", h, 3, -2);
		// Gun slot anchors sit at x -1, 0 and 1, y 2.5, one per gun slot.
		hud.gunSlotPositions = Many(3, i => Obj("GunSlotPos" + i, h, -1 + i, 2.5f).transform);
		hud.gunItems = Many(3, i => Slot("GunSlot" + i, h, HudSlotType.Weapon));
		hud.equipItems = Many(3, i => Slot("ItemSlot" + i, h, HudSlotType.Equipment));
		hud.gameMode = Add<tk2dSprite>("GameMode", h);
		hud.killedZombie = Add<tk2dTextMesh>("Killed", h);
		hud.targetKm = Add<tk2dTextMesh>("TargetKm", h);
		hud.remainTime = Add<tk2dTextMesh>("RemainTime", h);
		hud.castleHp = Add<tk2dTextMesh>("CastleHp", h);
		hud.earnMoney = Add<tk2dTextMesh>("EarnMoney", h);
		hud.activeGunSelection = Obj("GunSelection", h).transform;
		hud.hpBar = Add<tk2dClippedSprite>("HpBar", h);
		hud.hpBar.gameObject.AddComponent<MeshRenderer>();
		hud.coin = Add<tk2dTextMesh>("Coin", h);
		hud.gem = Add<tk2dTextMesh>("Gem", h);
		// Blood overlays start inactive.
		hud.blood1 = Add<tk2dSprite>("Blood1", h, 0, 0, false).gameObject;
		hud.blood2 = Add<tk2dSprite>("Blood2", h, 0, 0, false).gameObject;

		var ngui = Add<NGUIHudManager>("NGUIHudManager");
		// Both end screens come from EndScreen; only isDefeat differs.
		ngui.victoryManager = EndScreen("Victory", ngui.transform, false);
		ngui.defeatManager = EndScreen("Defeat", ngui.transform, true);
		ngui.rateManager = Panel<RateManager>("RateManager", ngui.transform);
		ngui.rateManager.rateContent = Label("Content", ngui.rateManager.transform);
		ngui.pauseManager = Panel<PauseManager>("PauseManager", ngui.transform);
		ngui.pauseManager.toggleAll = Add<UISprite>("ToggleAll", ngui.pauseManager.transform);

		var game = Add<GameManager>("GameManager");
		game.hudManager = hud;
		game.player = player;
		// The spawn points are children of the camera, 6 units either side, so they travel with
		// the view. The limits below have no parent and stay fixed at x -5 and x 100.
		game.spawnLeftPos = Obj("SpawnLeft", cam.transform, -6, -1).transform;
		game.spawnRightPos = Obj("SpawnRight", cam.transform, 6, -1).transform;
		game.rateManager = ngui.rateManager.gameObject;
		game.leftLimitSide = Obj("LeftLimit", null, -5, -1).transform;
		game.rightLimitSide = Obj("RightLimit", null, 100, -1).transform;
		game.arrowAutoTween = Obj("Arrow", h, 0, 1, false).transform;

		var pool = Add<SpawnPool>("GamePool");
		pool.poolName = Const.POOLNAME_GAME;
		// Prefabs are named Zombie1–Zombie6 from i + 1. The same i indexes the stat tables and is
		// cast to ZombieType for the reward.
		for (int i = 0; i < 6; i++)
		{
			var zombie = Prefab(pool, Obj("Zombie" + (i + 1))).AddComponent<Zombie>();
			zombie.gameObject.AddComponent<SkeletonAnimation>();
			zombie.gameObject.AddComponent<Rigidbody2D>().gravityScale = 0;
			zombie.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1, 2);
			zombie.gameObject.AddComponent<MeshRenderer>();
			zombie.hp = zombieHp[i];
			zombie.power = zombiePower[i];
			zombie.speed = zombieSpeed[i];
			// Only index 4 (Zombie5) reaches 4 units; the rest have an attack range of 1.
			zombie.attackRange = i == 4 ? 4 : 1;
			zombie.attakTime = 1.5f;
			zombie.coinReward = Zombie.ZombieReward((ZombieType)i);
			zombie.headHitPoint = Add<BoneFollower>("Head", zombie.transform, 0, 0.8f);
			zombie.neckHitPoint = Add<BoneFollower>("Neck", zombie.transform, 0, 0.5f);
		}
		foreach (var name in new[] { "Beat", "BeatEye", "BeatHand" })
		{
			var debris = Prefab(pool, Obj(name)).AddComponent<AutoRelease>();
			// Each debris prefab gets two child rigidbodies.
			debris.bodys = Many(2, i => Add<Rigidbody2D>("Piece" + i, debris.transform));
		}
		var bullet = Prefab(pool, Obj("Bullet"));
		bullet.tag = "Bullet";
		bullet.AddComponent<Rigidbody2D>().gravityScale = 0;
		var box = bullet.AddComponent<BoxCollider2D>();
		// The bullet's collider is a trigger, so it reports overlaps without pushing bodies.
		box.isTrigger = true;
		bullet.AddComponent<MeshRenderer>();
		bullet.AddComponent<tk2dSprite>();
		bullet.AddComponent<Bullet>().speed = 20;
		// The chain adds the Rigidbody2D, then BulletShell on the same object.
		Prefab(pool, Obj("BulletShell")).AddComponent<Rigidbody2D>().gameObject.AddComponent<BulletShell>();
		Prefab(pool, Obj("Castle")).AddComponent<Castle>();
		Prefab(pool, Obj("CoinSwing")).AddComponent<CoinSwing>();
		var explosion = Prefab(pool, Obj("Explosion")).AddComponent<Explosion>();
		explosion.sprite = explosion.gameObject.AddComponent<tk2dSprite>();
		var stone = Prefab(pool, Obj("MileStone"));
		var stoneBox = stone.AddComponent<BoxCollider2D>();
		stoneBox.isTrigger = true;
		// The milestone is a thin trigger, 0.5 wide by 4 tall.
		stoneBox.size = new Vector2(0.5f, 4);
		stone.AddComponent<MiliStone>();
	}

	/// <summary>
	/// Builds one HUD slot. The clip mark is given the slot's own tk2dUIItem as its button, so both
	/// refer to one clickable item.
	/// </summary>
	static ItemSlot Slot(string name, Transform parent, HudSlotType type)
	{
		var slot = Add<ItemSlot>(name, parent);
		var s = slot.transform;
		slot.type = type;
		slot.info = Add<tk2dTextMesh>("Info", s);
		slot.icon = Add<tk2dSprite>("Icon", s);
		slot.iconMesh = slot.icon.gameObject.AddComponent<MeshRenderer>();
		slot.button = slot.gameObject.AddComponent<tk2dUIItem>();
		slot.clipMark = Add<ClipMark>("ClipMark", s);
		slot.clipMark.button = slot.button;
		slot.clipMark.gameObject.AddComponent<tk2dClippedSprite>();
		slot.clipMark.gameObject.AddComponent<MeshRenderer>();
		slot.activeSprite = Obj("Active", s);
		slot.disableSprite = Obj("Disable", s);
		return slot;
	}

	/// <summary>
	/// Shared by Victory and Defeat; isDefeat is the only difference. The screen starts hidden like
	/// every Panel.
	/// </summary>
	static EndGameManager EndScreen(string name, Transform parent, bool defeat)
	{
		var screen = Panel<EndGameManager>(name, parent);
		var s = screen.transform;
		screen.isDefeat = defeat;
		screen.health = Label("Health", s); screen.kill = Label("Kill", s); screen.time = Label("Time", s);
		screen.bonus = Label("Bonus", s); screen.coin = Label("Coin", s); screen.gem = Label("Gem", s);
		screen.popupTitle = Add<UISprite>("Title", s);
		return screen;
	}
}
