/*
 * Builds in code the hierarchy the game's scripts expect, then starts it. Load resets the host,
 * fixes the random seed, the screen size, the save folder and the layer names, and resets the
 * game's statics. Build then creates the camera object carrying X, and each screen through its own
 * builder. Buttons are tk2dUIItem components whose sendMessageTarget and message names pick the
 * script that handles them. Enemy, rank and hangar item templates go through Host.MakePrefab,
 * which keeps them out of scene traversal. Everything is wired before Host.StartScene, so Awake
 * and OnEnable already find their fields filled.
 */
using UnityEngine;

/// <summary>
/// Builds the scene that Unity would load: the objects the scripts expect, their fields wired
/// as the inspector would hold them, the prefabs kept out of the scene. Screens start inactive;
/// X.Awake shows the menu when the scene starts.
/// </summary>
public static class GameScene
{
	/// <summary>
	/// The ships, the checkpoint and the enemy models all sit this far from their parent, so they
	/// share one orbit.
	/// </summary>
	public const float OrbitRadius = 400f;
	/// <summary>
	/// Load names these layers, so LayerMask.LayerToName gives "checkpoint" and "enemy" for objects
	/// placed on them.
	/// </summary>
	public const int CheckpointLayer = 8, EnemyLayer = 9;

	/// <summary>
	/// This array and the next three each hold one entry per ship, indexed 0 to 7, and Build copies
	/// entry i into ship i's stats.
	/// </summary>
	static readonly float[] maxSpeeds = { 0.8f, 0.9f, 1f, 1.1f, 1.2f, 1.3f, 1.4f, 1.5f };
	static readonly float[] minSpeeds = { 0.5f, 0.45f, 0.4f, 0.35f, 0.3f, 0.25f, 0.2f, 0.15f };
	static readonly int[] lives = { 3, 3, 4, 4, 5, 5, 6, 7 };
	static readonly int[] prices = { 100, 400, 900, 1500, 3000, 4000, 6000, 9000 };
	/// <summary>
	/// This array and rankRewards are parallel, one entry per rank, and both must be at least as
	/// long as this one.
	/// </summary>
	static readonly int[] rankObjectives = { 5, 10, 20, 35, 50, 75 };
	static readonly int[] rankRewards = { 50, 100, 200, 300, 500, 800 };
	/// <summary>
	/// Indexed by enemy kind 0 to 3, giving each prefab's default speed.
	/// </summary>
	static readonly float[] enemySpeeds = { 40f, 55f, 70f, 90f };
	/// <summary>
	/// One product id per shop pack, assigned by index in BuildShop.
	/// </summary>
	static readonly string[] packIds = { "sk.dallefen.stardrives.coins_2", "sk.dallefen.stardrives.coins_3", "sk.dallefen.stardrives.coins_4" };

	/// <summary>Builds the scene with its save folder, then starts it.</summary>
	public static void Load(string saveFolder)
	{
		// Reset marks the previous scene destroyed and clears input and timing, so Load can run
		// more than once. A fixed seed gives the same random sequence on every run.
		Host.Reset();
		Host.Seed(1);
		Host.SetScreenSize(960, 540);
		Host.SetPersistentDataPath(saveFolder);
		Host.SetLayerName(CheckpointLayer, "checkpoint");
		Host.SetLayerName(EnemyLayer, "enemy");
		// The game's statics start as in a freshly started player.
		X.animating = false;
		X.music = true;
		X.sounds = true;
		X.mode = 0;
		// Build must come first: StartScene sends Awake and then OnEnable to every live root.
		Build();
		Host.StartScene();
	}

	static void Build()
	{
		GameObject cam = Obj("tk2dCamera", null, 0, 0, -100);
		X x = cam.AddComponent<X>();
		cam.AddComponent<Camera>();
		cam.AddComponent<AudioSource>();
		cam.AddComponent<AudioSource>();

		GameObject background = Obj("background", null, 0, 0, 50);
		x.background = background.AddComponent<tk2dSprite>();
		background.AddComponent<accelerometerParalax>();
		background.AddComponent<NewBehaviourScript>();
		x.foreground = Obj("foreground", null, 0, 0, -50);
		// The foreground sprite starts fully transparent, with alpha 0.
		Obj("foregroundSprite", x.foreground).AddComponent<tk2dSprite>().color = new Color(0, 0, 0, 0);
		x.explosion = Obj("explosion", null).AddComponent<ParticleSystem>();
		x.sndButtonClick = Clip("buttonClick");
		x.specialOffer = true;
		// Eight ship entries, matching the eight ship objects BuildGame makes.
		x.shipStat = new ShipStat[8];
		for (int i = 0; i < 8; i++)
		{
			x.shipStat[i] = new ShipStat { maxSpeed = maxSpeeds[i], minSpeed = minSpeeds[i], lives = lives[i], price = prices[i] };
		}

		x.coinsObj = BuildCoins(cam);
		// The menu comes first because its MenuScript object is the target of the instructions
		// back button and is handed to BuildGame.
		x.menuObj = BuildMenu(x, out MenuScript menu);
		// Screen roots start inactive, at z -10 here, so they sit in front of the layers at z 0.
		x.instructionsObj = Obj("instructions", null, 0, 0, -10, false);
		Text("instructionsText", x.instructionsObj, 0, 100, LString.INSTRUCTIONS);
		Button("btnInstructionsBack", x.instructionsObj, menu.gameObject, "InstructionsBack");
		x.gameObj = BuildGame(x, menu);
		x.gameMenuObj = Obj("gameMenu", null, 0, 0, -20, false);
		x.gameMenuObj.AddComponent<GameMenu>();
		// Button returns its object, and the label text becomes a child of it.
		Text("continueText", Button("btnContinue", x.gameMenuObj, x.gameMenuObj, "continueClick", 0, 60), 0, 0, LString.CONTINUE);
		Text("mainMenuText", Button("btnMainMenu", x.gameMenuObj, x.gameMenuObj, "menuClick", 0, -60), 0, 0, LString.MAIN_MENU);
		x.resultObj = BuildResult(x);
		x.hangarObj = BuildHangar();
		x.shopObj = BuildShop(cam);
	}

	static GameObject BuildCoins(GameObject cam)
	{
		GameObject coinsObj = Obj("coins", null, 800, 480, -10, false);
		coins counter = coinsObj.AddComponent<coins>();
		Sprite(coinsObj);
		// Clicking the coin counter sends "coinsClick" to the camera object.
		Item(coinsObj, cam, "coinsClick");
		counter.coinsTxt = Text("coinsText", coinsObj, -60, 0);
		counter.coin = Obj("coinIcon", coinsObj, 40, 0);
		Sprite(counter.coin);
		counter.particles = Obj("coinsParticles", coinsObj).AddComponent<ParticleSystem>();
		return coinsObj;
	}

	static GameObject BuildMenu(X x, out MenuScript menu)
	{
		// Starts inactive like the other screens.
		GameObject menuObj = Obj("menu", null, 0, 0, 0, false);
		menu = menuObj.AddComponent<MenuScript>();
		menu.menuMusic = Clip("menuMusic");
		menu.gameMusic = Clip("gameMusic");
		menu.title = Obj("title", menuObj, 0, 300);
		menu.title.AddComponent<Animation>();
		Sprite(menu.title);
		GameObject shine = Obj("titleShine", menuObj, 0, 300);
		menu.titleShine = shine.AddComponent<MeshRenderer>();
		menu.title.AddComponent<randomHover>();
		// The shine is listed for SetSamePosition, so it can follow the hovering title.
		menu.title.AddComponent<SetSamePosition>().transforms = new[] { shine.transform };
		menu.planet = Obj("menuPlanet", menuObj, 0, -150);
		Sprite(menu.planet);
		menu.planet.AddComponent<tk2dAlphaControl>();
		menu.planet.AddComponent<Rotate>().rotation = new Vector3(0, 0, 10);
		// Menu buttons send their messages to menuObj, the object holding MenuScript.
		menu.btnNewGame = Button("btnNewGame", menuObj, menuObj, "NewGameClick", 0, 0);
		menu.btnNewGame.AddComponent<Animation>();
		menu.btnNewGame.AddComponent<ScaleAnimation>().scale = 1f;
		Text("newGameText", menu.btnNewGame, 0, 0, LString.NEW_GAME);
		menu.btnSettings = Button("btnSettings", menuObj, menuObj, "SettingsClick", -700, -400);
		menu.btnGameCenter = Button("btnScore", menuObj, menuObj, "ScoreClick", 500, -400);
		menu.btnAchievements = Button("btnAchievements", menuObj, menuObj, "AchievementsClick", 600, -400);
		menu.btnInstructions = Button("btnInstructions", menuObj, menuObj, "InstructionsClick", 700, -400);
		foreach (GameObject b in new[] { menu.btnNewGame, menu.btnSettings, menu.btnGameCenter, menu.btnAchievements, menu.btnInstructions })
		{
			b.AddComponent<tk2dAlphaControl>();
		}

		x.settingsObj = Obj("settings", null, 0, 0, -10, false);
		menu.settingsAlpha = x.settingsObj.AddComponent<tk2dAlphaControl>();
		// The toggles live under the settings screen but still send to menuObj.
		menu.btnMusic = Toggle("btnMusic", x.settingsObj, menuObj, "MusicClick", 0, 100);
		Text("musicText", menu.btnMusic.gameObject, 0, 0, LString.MUSIC);
		menu.btnSounds = Toggle("btnSounds", x.settingsObj, menuObj, "SoundsClick", 0, -100);
		Text("soundsText", menu.btnSounds.gameObject, 0, 0, LString.SOUNDS);
		menu.btnBack = Button("btnBack", x.settingsObj, menuObj, "BackClick", -700, -400);
		menu.backAlpha = menu.btnBack.AddComponent<tk2dAlphaControl>();
		return menuObj;
	}

	static GameObject BuildGame(X x, MenuScript menu)
	{
		GameObject gameObj = Obj("game", null, 0, 0, 0, false);
		Game game = x.gameScript = gameObj.AddComponent<Game>();
		// Three extra AudioSources on the game object.
		for (int i = 0; i < 3; i++) gameObj.AddComponent<AudioSource>();
		game.menu = menu.gameObject;
		game.sndCrash = Clip("crash");
		game.sndLoop = Clip("loop");
		game.sndEnemySpawn = Clip("enemySpawn");
		game.sndLoopIdle = Clip("engineIdle");
		game.sndLoopThrottle = Clip("engineThrottle");
		game.sndLoopbrake = Clip("engineBrake");

		GameObject planets = Obj("planets", gameObj);
		game.planets = new GameObject[3];
		// Each planet spins faster: 5, 10 and 15 on z for planet_1 to planet_3.
		for (int i = 0; i < 3; i++)
		{
			game.planets[i] = Obj("planet_" + (i + 1), planets);
			Sprite(game.planets[i]);
			game.planets[i].AddComponent<Rotate>().rotation = new Vector3(0, 0, 5 + 5 * i);
		}
		Obj("sunRay", gameObj, 800, 400).AddComponent<lookAt>().target = planets.transform;

		// The pivot's Rigidbody is the nearest ancestor body of every ship collider. Ship pairs
		// share it and are skipped, and triggers go to both the ship and the pivot. Enemies and
		// the checkpoint have no body of their own, so they trigger only against the player.
		GameObject pivot = Obj("player", gameObj);
		game.player = pivot.AddComponent<Player>();
		pivot.AddComponent<Rigidbody>();
		game.playerTransform = pivot.transform;
		game.player.ship = new GameObject[8];
		for (int i = 0; i < 8; i++)
		{
			// Each ship is a child at OrbitRadius on y, so turning the pivot moves it along the
			// orbit.
			GameObject ship = game.player.ship[i] = Obj("ship_" + (i + 1), pivot, 0, OrbitRadius);
			ship.AddComponent<PlayerConfig>();
			Sprite(ship);
			ship.AddComponent<SphereCollider>().radius = 30f;
			Obj("warp", ship, 0, -40).AddComponent<ParticleSystem>();
			Bloom(ship);
		}

		game.enemyOrbit = Obj("enemyOrbit", gameObj).transform;
		game.enemiesPrefabs = new GameObject[4];
		// Four prefabs, enemy_1 to enemy_4, one per entry of enemySpeeds.
		for (int i = 0; i < 4; i++) game.enemiesPrefabs[i] = EnemyPrefab(i);

		// The checkpoint sits on the same orbit as the ships, with the same radius of 30, so a
		// ship passing it overlaps.
		GameObject gate = Obj("checkpoint", gameObj, 0, OrbitRadius);
		gate.layer = CheckpointLayer;
		gate.AddComponent<SphereCollider>().radius = 30f;
		checkpoint cp = gate.AddComponent<checkpoint>();
		cp.coin = Obj("coin", gate);
		Sprite(cp.coin);
		cp.coinBeam = Obj("coinBeam", gate).AddComponent<ParticleSystem>();
		cp.beam1 = Obj("beam1", gate).AddComponent<ParticleSystem>();
		cp.beam2 = Obj("beam2", gate).AddComponent<ParticleSystem>();
		cp.prepairCoinSound = Clip("prepairCoin");
		cp.collectCoinObj = Obj("collectCoin", gate, 0, 0, -10, false);
		// The CollectCoin script is given the text mesh on its own object.
		cp.collectCoinObj.AddComponent<CollectCoin>().text = cp.collectCoinObj.AddComponent<tk2dTextMesh>();

		game.objScore = Obj("score", gameObj, 0, 0, -10);
		game.objScore.AddComponent<tk2dAlphaControl>();
		game.scoreObj = Text("scoreText", game.objScore, 0, 0).gameObject;
		game.livesTxt = Text("livesText", gameObj, -800, 480);
		Text("livesLabel", gameObj, -880, 480, LString.LIVES);
		game.txtBestScore = Text("bestScoreText", gameObj, 0, 480);
		// A null click becomes an empty message in Item. These two buttons act on press and
		// release instead, sent to the game object.
		game.objThrtottle = Button("btnThrottle", gameObj, gameObj, null, 700, -400, "ThrottleClick", "ThrottleRelease");
		Text("throttleText", game.objThrtottle, 0, 0, LString.SPEED);
		game.alphaTutTxt1 = Text("tutSpeedUp", game.objThrtottle, 0, 120, LString.SPEED_UP).gameObject.AddComponent<tk2dAlphaControl>();
		game.objBrake = Button("btnBrake", gameObj, gameObj, null, -700, -400, "BrakeClick", "BrakeRelease");
		Text("brakeText", game.objBrake, 0, 0, LString.BRAKE);
		game.alphaTutTxt2 = Text("tutSlowDown", game.objBrake, 0, 120, LString.SLOW_DOWN).gameObject.AddComponent<tk2dAlphaControl>();
		foreach (GameObject b in new[] { game.objThrtottle, game.objBrake })
		{
			b.AddComponent<tk2dAlphaControl>();
			b.AddComponent<Animation>();
		}
		game.objAvoid = Obj("avoid", gameObj, 0, 0, -50);
		game.objAvoid.AddComponent<tk2dAlphaControl>();
		Text("avoidText", game.objAvoid, 0, 60, LString.AVOID_ENEMY);
		Button("btnPause", gameObj, gameObj, "PauseClick", 880, 400);
		return gameObj;
	}

	/// <summary>
	/// The root stays at the origin while the model sits OrbitRadius out on x. Rotating the root
	/// moves the enemy along the orbit, and only the hit child is on the enemy layer.
	/// </summary>
	static GameObject EnemyPrefab(int kind)
	{
		GameObject root = Obj("enemy_" + (kind + 1), null);
		Enemy enemy = root.AddComponent<Enemy>();
		enemy.defaultSpeed = enemySpeeds[kind];
		GameObject model = Obj("model", root, OrbitRadius, 0);
		Sprite(model);
		Bloom(model);
		GameObject hit = Obj("hit", model);
		hit.layer = EnemyLayer;
		hit.AddComponent<SphereCollider>().radius = 30f;
		// The whole tree is marked as a prefab only after it is complete; it is made as a root so
		// the prefab filter applies to it.
		Host.MakePrefab(root);
		return root;
	}

	// A bloom child, and a mirror shadow sprite with a bloom child of its own.
	static void Bloom(GameObject parent)
	{
		// Only the parent's bloom gets a tint on its material; the shadow's bloom keeps the
		// default material.
		Obj("bloom", parent).AddComponent<MeshRenderer>().material.SetColor("_TintColor", new Color(0.5f, 0.7f, 1f, 0.4f));
		GameObject shadow = Obj("mirrorShadow", parent);
		Sprite(shadow);
		Obj("bloom", shadow).AddComponent<MeshRenderer>();
	}

	static GameObject BuildResult(X x)
	{
		GameObject resultObj = Obj("result", null, 0, 0, 0, false);
		GameResult result = resultObj.AddComponent<GameResult>();
		resultObj.AddComponent<AudioSource>();
		result.clipRecord = Clip("record");
		result.clipCount = Clip("count");
		result.clipCountEnd = Clip("countEnd");
		Text("yourScoreLabel", resultObj, 0, 350, LString.YOUR_SCORE);
		result.scoreTxt = Text("resultScore", resultObj, 0, 250);
		result.bestScore = Text("resultBestScore", resultObj, 0, 150);
		result.bestScoreAlphaControl = result.bestScore.gameObject.AddComponent<tk2dAlphaControl>();
		result.record = Obj("record", resultObj, 300, 250, -5);
		result.recordAlphaControl = result.record.AddComponent<tk2dAlphaControl>();
		Text("recordText", result.record, 0, 0, LString.NEW_RECORD);
		result.countParticles = Obj("countParticles", resultObj).AddComponent<ParticleSystem>();
		result.reviveButton = Button("btnRevive", resultObj, resultObj, "reviveClick", 0, 50);
		Text("reviveText", result.reviveButton, 0, 0, LString.WATCH_VIDEO);
		result.leaderboardButton = Button("btnLeaderboard", resultObj, resultObj, "leaderboardClick", 600, -400);
		result.achievementButton = Button("btnAchievement", resultObj, resultObj, "achievementClick", 700, -400);

		GameObject ranksObj = Obj("ranks", resultObj, -700, -300);
		// One ranks component is referenced from both X and GameResult.
		ranks r = x.ranksScript = result.ranksScript = ranksObj.AddComponent<ranks>();
		ranksObj.AddComponent<tk2dAlphaControl>();
		Text("rankLabel", ranksObj, 300, 0, LString.RANK);
		r.colorBlue = new Color(0.3f, 0.6f, 1f);
		r.colorOrange = new Color(1f, 0.6f, 0.2f);
		r.colorYellow = new Color(1f, 0.9f, 0.2f);
		r.rankStat = new RankStat[rankObjectives.Length];
		for (int i = 0; i < rankObjectives.Length; i++)
		{
			// Text ids run RANK_1 to RANK_6, one per objective.
			r.rankStat[i] = new RankStat { objective = rankObjectives[i], reward = rankRewards[i], text = "RANK_" + (i + 1) };
		}
		// A parentless template, marked as a prefab once its children exist.
		GameObject item = r.rankItem = Obj("rankItem", null);
		RankItem rankItem = item.AddComponent<RankItem>();
		rankItem.objective = Text("objective", item, -200, 0);
		rankItem.text = Text("text", item, 0, 0);
		rankItem.reward = Text("reward", item, 200, 0);
		rankItem.claimButton = Obj("claimButton", item, 300, 0);
		rankItem.claimParticles = Obj("claimParticles", item).AddComponent<ParticleSystem>();
		rankItem.clipRank = Clip("rank");
		Host.MakePrefab(item);

		GameObject buttons = Obj("resultButtons", resultObj, 0, -400);
		result.buttonAlphaControl = buttons.AddComponent<tk2dAlphaControl>();
		result.btnHangar = Button("btnHangar", buttons, resultObj, "hangarClick", -200, 0);
		result.btnRetry = Button("btnRetry", buttons, resultObj, "retryClick", 200, 0);
		Text("retryText", result.btnRetry, 0, 0, LString.RETRY);
		result.btnHangar.AddComponent<Animation>();
		result.btnRetry.AddComponent<Animation>();
		return resultObj;
	}

	static GameObject BuildHangar()
	{
		GameObject hangarObj = Obj("hangar", null, 0, 0, 0, false);
		hangar h = hangarObj.AddComponent<hangar>();
		h.buyShip = Clip("buyShip");
		h.clipScroll = Clip("scroll");
		h.clipSelect = Clip("select");
		h.clipNoMoney = Clip("noMoney");
		h.middleAnchor = Obj("middleAnchor", hangarObj);
		h.collection = Obj("shipCollection", hangarObj).AddComponent<tk2dSpriteCollectionData>();
		h.collection.spriteNames = new[] { "raketa_01", "raketa_02", "raketa_03", "raketa_04", "raketa_05", "raketa_06", "raketa_07", "raketa_08" };
		h.buttonText = Text("playText", Button("btnPlay", hangarObj, hangarObj, "newGameClick", 0, -300), 0, 0);
		Button("btnHangarBack", hangarObj, hangarObj, "backClick", -700, -400);
		h.specialOffer = Button("btnSpecialOffer", hangarObj, hangarObj, "SpecialOffer", 700, 300);
		Text("specialOfferText", h.specialOffer, 0, 0, LString.SPECIAL_OFFER);
		GameObject stats = Obj("stats", hangarObj, 0, -180);
		h.statTable = stats.AddComponent<tk2dSlicedSprite>();
		h.statTable.dimensions = new Vector2(800, 80);
		string[] labels = { LString.SPEED, LString.BRAKE, LString.LIVES };
		h.statText = new tk2dTextMesh[6];
		// Entries alternate, label then value: i = 4 gives statLabel_3 showing labels[2], and i =
		// 5 gives statValue_3.
		for (int i = 0; i < 6; i++)
		{
			h.statText[i] = i % 2 == 0 ? Text("statLabel_" + (i / 2 + 1), stats, 0, 0, labels[i / 2]) : Text("statValue_" + (i / 2 + 1), stats, 0, 0);
		}
		h.noMoneyObj = Obj("noMoney", hangarObj, 0, 0, -30, false);
		Text("noMoneyText", h.noMoneyObj, 0, 0, LString.NO_ENOUGH_MONEY);
		h.noMoneyBtn = Button("btnNoMoney", hangarObj, hangarObj, "noMoneyclick", 0, -100);
		// Built like the other buttons, then hidden until needed.
		h.noMoneyBtn.SetActive(false);

		// The hangar item is a parentless template made into a prefab at the end.
		GameObject item = h.hangarItem = Obj("hangar_item", null);
		hangarItem hi = item.AddComponent<hangarItem>();
		item.AddComponent<tk2dSlicedSprite>();
		item.AddComponent<tk2dAlphaControl>();
		item.AddComponent<SphereCollider>().radius = 150f;
		hi.shipSprite = Sprite(Obj("shipSprite", item));
		hi.shipSpriteUnowned = Sprite(Obj("shipSpriteUnowned", item));
		hi.shipName = Text("shipName", item, 0, 150);
		hi.shipPrice = Text("shipPrice", item, 0, -150);
		hi.questionMark = Text("questionMark", item, 0, 0);
		hi.questionMark.text = "?";
		hi.select1 = Sprite(Obj("select1", item));
		hi.select2 = Sprite(Obj("select2", item));
		hi.select3 = Sprite(Obj("select3", item));
		Host.MakePrefab(item);
		return hangarObj;
	}

	static GameObject BuildShop(GameObject cam)
	{
		GameObject shopObj = Obj("shop", null, 0, 0, 0, false);
		shopObj.AddComponent<shop>();
		string[] values = { "x2", "x3", "x5" };
		// Fixed display strings, written into each pack's price text.
		string[] prices = { "0,99 €", "1,99 €", "2,99 €" };
		for (int i = 0; i < 3; i++)
		{
			// Built with no target; the next lines add shopItem and point the item at the pack
			// itself, so "purchase" reaches the shopItem on the same object.
			GameObject pack = Button("shopItem_" + (i + 1), shopObj, null, "purchase", -500 + 500 * i, 0);
			shopItem s = pack.AddComponent<shopItem>();
			pack.GetComponent<tk2dUIItem>().sendMessageTarget = pack;
			s.googleID = packIds[i];
			s.coinValue = values[i];
			Text("packName", pack, 0, 150, "SHOP_ITEM_" + (i + 1));
			s.localizedPriceString = Text("price", pack, 0, -150);
			s.localizedPriceString.text = prices[i];
			s.buyTxt = Text("buyText", pack, 0, -220, LString.BUY);
			s.owned = Sprite(Obj("owned", pack));
			// Only the third pack gets a discount object.
			if (i == 2) s.discount = Obj("discount", pack, 150, 150);
		}
		// The shop's back button sends to the camera object, not to the shop.
		Button("btnShopBack", shopObj, cam, "returnLastMode", -700, -400);
		return shopObj;
	}

	/// <summary>
	/// The parent is set before localPosition, so x, y, z are relative to it. Activity is set last,
	/// so children made later inherit an inactive parent.
	/// </summary>
	static GameObject Obj(string name, GameObject parent, float x = 0, float y = 0, float z = 0, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		go.SetActive(active);
		return go;
	}

	static tk2dSprite Sprite(GameObject go) => go.AddComponent<tk2dSprite>();

	/// <summary>
	/// Given a string id, the text gets SetLocalizedText with that id; otherwise its text is left
	/// for the caller to set.
	/// </summary>
	static tk2dTextMesh Text(string name, GameObject parent, float x, float y, string stringId = null)
	{
		GameObject go = Obj(name, parent, x, y);
		tk2dTextMesh mesh = go.AddComponent<tk2dTextMesh>();
		if (stringId != null) go.AddComponent<SetLocalizedText>().StringID = stringId;
		return mesh;
	}

	static tk2dUIItem Item(GameObject go, GameObject target, string click, string down = "", string release = "")
	{
		tk2dUIItem item = go.AddComponent<tk2dUIItem>();
		item.sendMessageTarget = target;
		// Null becomes an empty message, while down and release default to empty strings.
		item.onClick = click ?? "";
		item.onDown = down;
		item.onRelease = release;
		return item;
	}

	static GameObject Button(string name, GameObject parent, GameObject target, string click, float x = 0, float y = 0, string down = "", string release = "")
	{
		GameObject go = Obj(name, parent, x, y);
		Sprite(go);
		Item(go, target, click, down, release);
		return go;
	}

	static tk2dUIToggleButton Toggle(string name, GameObject parent, GameObject target, string click, float x, float y)
	{
		GameObject go = Obj(name, parent, x, y);
		Sprite(go);
		tk2dUIToggleButton toggle = go.AddComponent<tk2dUIToggleButton>();
		toggle.sendMessageTarget = target;
		toggle.onClick = click;
		return toggle;
	}

	/// <summary>
	/// Clips carry only a name, which Commands.Show prints for the playing music.
	/// </summary>
	static AudioClip Clip(string name) => new AudioClip { name = name };
}
