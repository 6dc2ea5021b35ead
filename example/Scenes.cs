// What the game's scene files and prefabs would hold, built in code and registered with the engine stand-in:
// scene 0 is the menu, scenes 1-4 the race arenas; the prefabs and blank art are resources.
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using SnazzlebotTools.ENPCHealthBars;

public static class Scenes
{
	/// <summary>
	/// Race scenes are registered as indices 1 to RACE_SCENES, so with 4 they are Arena1 to Arena4
	/// after the menu at 0.
	/// </summary>
	public const int RACE_SCENES = 4;
	/// <summary>
	/// The level resources run from Level0 to LEVELS inclusive, so 3 gives four of them, all built
	/// by the same makeLevel.
	/// </summary>
	public const int LEVELS = 3;
	// The race scenes' AISpawner setting: dummy bots in place of the AI.
	public static bool dummyAI;
	/// <summary>
	/// The order matters: an index here is the mode number Program accepts, and it picks the
	/// component type at the same index in makeGameMode.
	/// </summary>
	public static readonly string[] MODES = { "DeathMatch", "GlassCannons", "Flagger", "Elimination", "Ringu", "RedVSBlue", "Juicer", "GrandPrix" };

	public static void register()
	{
		for (int i = 0; i < 4; i++)
		{
			// Layers 8 to 11 are named "PLayer1" to "PLayer4" exactly as spelled here; any lookup
			// by name needs the same spelling.
			Host.setLayerName("PLayer" + (i + 1), 8 + i);
		}
		// A car's (and an enemy's) own rockets pass through it.
		for (int layer = 8; layer < 18; layer++)
		{
			// Only self-collision is turned off, and only for layers 8 to 17; the statue's layer
			// 19 is outside that range.
			Host.ignoreLayerCollision(layer, layer);
		}
		Host.addScene(0, "Menu", buildMenu);
		for (int i = 1; i <= RACE_SCENES; i++)
		{
			Host.addScene(i, "Arena" + i, buildRace);
		}
		// Three kart prefabs come from one builder: the human kart, the bot kart with AI, and the
		// dummy bot, which gets a navigation agent but no AI controller.
		Host.addResource("CarPrefab", () => makeCar("CarPrefab", true, true));
		Host.addResource("AICar", () => makeCar("AICar", false, true));
		Host.addResource("DummyAI", () => makeCar("DummyAI", false, false));
		Host.addResource("Rocket", makeRocket);
		Host.addResource("Flag", makeFlag);
		Host.addResource("Ringu", makeRingu);
		Host.addResource("Truck", makeTruck);
		for (int i = 0; i < MODES.Length; i++)
		{
			// A copy is made on each pass because a for loop's variable is shared by every lambda;
			// without it each lambda would see i as 8 when called and index past the end of MODES.
			int mode = i;
			Host.addResource("GameModes/" + MODES[i], () => makeGameMode(mode));
		}
		for (int i = 0; i <= LEVELS; i++)
		{
			Host.addResource("Level" + i, makeLevel);
		}
		for (int i = 1; i <= 5; i++)
		{
			// Declared inside the loop, so each lambda keeps its own name, Kar_01_Model to
			// Kar_05_Model; the menu displays use only the first four.
			string model = "Kar_0" + i + "_Model";
			Host.addResource(model, () => makeModel(model));
		}
		foreach (string effect in new string[] { "Explosion", "MegaExplosion1", "MegaExplosion2", "PowerWeaponGO", "LandExplosion" })
		{
			// All five effect names share one builder, so each name gives the same auto-destroying
			// particle object.
			Host.addResource(effect, makeEffect);
		}
		Host.addResource("Prefabs/PlayerCamera", () => makeCamera("PlayerCamera"));
		Host.addResource("Prefabs/Radar", makeRadar);
		// These prefab copies are built with no parent and no camera; the race scene builds its
		// own panel and indicator panel and hands both, with these prefabs, to the CarSpawner.
		Host.addResource("Prefabs/PlayerPanel", () => makePlayerPanel(null));
		Host.addResource("Prefabs/IndicatorPanel", () => makeIndicatorPanel(null, null));
		Host.addResource("Prefabs/Indicator", () => make("Indicator", null, typeof(Image)));
	}

	/// <summary>
	/// SetParent with false keeps the new object's local transform as it is, so a position set
	/// afterwards is relative to the parent; with no parent the object stays at the root.
	/// </summary>
	static GameObject make(string name, Transform parent, params Type[] types)
	{
		GameObject go = new GameObject(name, types);
		if (parent)
		{
			go.transform.SetParent(parent, false);
		}
		return go;
	}

	static GameObject make(string name, Transform parent, Vector3 position, params Type[] types)
	{
		GameObject go = make(name, parent, types);
		go.transform.localPosition = position;
		return go;
	}

	/// <summary>
	/// One second of audio: 44100 samples at 44100 Hz, one channel, not streamed.
	/// </summary>
	static AudioClip clip(string name) { return AudioClip.Create(name, 44100, 1, 44100, false); }

	/// <summary>
	/// Names run from name0 up, so clips("low", 3) gives low0, low1 and low2.
	/// </summary>
	static AudioClip[] clips(string name, int count)
	{
		AudioClip[] list = new AudioClip[count];
		for (int i = 0; i < count; i++)
		{
			list[i] = clip(name + i);
		}
		return list;
	}

	static AudioClips announcer(string name)
	{
		AudioClips set = new AudioClips();
		set.audioClips = clips(name, 2);
		return set;
	}

	/// <summary>
	/// Every texture slot gets a new 32 by 32 Texture2D.
	/// </summary>
	static Texture texture() { return new Texture2D(32, 32); }

	static Texture[] textures(int count)
	{
		Texture[] list = new Texture[count];
		for (int i = 0; i < count; i++)
		{
			list[i] = texture();
		}
		return list;
	}

	static Text text(string name, Transform parent) { return make(name, parent, typeof(Text)).GetComponent<Text>(); }

	static Scrollbar bar(string name, Transform parent) { return make(name, parent, typeof(Scrollbar)).GetComponent<Scrollbar>(); }

	// The menu: the car-select cameras, one per local player, looking at the car display points.
	static void buildMenu()
	{
		// Both menu components sit on one object; Match.start finds the CarSelectionMenu by type
		// and calls its Init.
		GameObject menu = make("Menu", null, typeof(PUNMenu), typeof(CarSelectionMenu));
		CarSelectionMenu selection = menu.GetComponent<CarSelectionMenu>();
		Transform[] cars = new Transform[4];
		for (int i = 0; i < cars.Length; i++)
		{
			// The four display cars stand 10 apart along x, at 0, 10, 20 and 30, showing models
			// Kar_01 to Kar_04.
			GameObject car = make("CarDisplay" + i, null, new Vector3(i * 10, 0, 0), typeof(PhotonView), typeof(CarSelectionModel));
			CarSelectionModel model = car.GetComponent<CarSelectionModel>();
			model.isInit = true;
			model.CarModelName = "Kar_0" + (i + 1) + "_Model";
			model.m_root = car.transform;
			cars[i] = car.transform;
		}
		// At x 15, midway between the displays at 0 and 30, and 20 back from them;
		// CameraMainPosition below marks the same spot.
		GameObject menuCamera = make("MenuCamera", null, new Vector3(15, 5, -20), typeof(Camera), typeof(SmoothFollow2));
		menuCamera.tag = "MainCamera";
		selection.m_Camera = menuCamera.GetComponent<SmoothFollow2>();
		selection.CameraMainPosition = make("CameraMainPosition", null, new Vector3(15, 5, -20)).transform;
		selection.PlayerCameras = new SmoothFollow2[4];
		for (int i = 0; i < 4; i++)
		{
			GameObject cam = make("SelectCamera" + i, null, typeof(Camera), typeof(SmoothFollow2), typeof(SelectCarCamera));
			SelectCarCamera select = cam.GetComponent<SelectCarCamera>();
			select.playerIndex = i;
			select.cars = cars;
			selection.PlayerCameras[i] = cam.GetComponent<SmoothFollow2>();
			// All four select cameras share the one cars array; only player 0's camera starts
			// active.
			if (i > 0)
			{
				cam.SetActive(false);
			}
		}
		// The menu and every race scene each build their own music object.
		makeMusic();
	}

	static void makeMusic()
	{
		DynamicMusic music = make("Music", null, typeof(DynamicMusic)).GetComponent<DynamicMusic>();
		music.lowClips = clips("low", 3);
		music.medClips = clips("med", 3);
		music.highClips = clips("high", 3);
		music.gameOverMusic = clip("gameOverMusic");
		music.normalMusic = clip("normalMusic");
		music.menuMusic = clip("menuMusic");
	}

	// A race arena: ground, spawn points, flag and ring spots, pickups, mines, cameras, the HUD canvas and
	// the GameManager that runs the race.
	static void buildRace()
	{
		// Centred 0.5 down with a height of 1, so the top face of the 400 by 400 ground is at y 0,
		// below the spawn points and pickups.
		GameObject ground = make("Ground", null, new Vector3(0, -0.5f, 0), typeof(BoxCollider));
		ground.tag = "Road";
		ground.GetComponent<BoxCollider>().size = new Vector3(400, 1, 400);

		Transform[] spawnPoints = new Transform[4];
		for (int i = 0; i < spawnPoints.Length; i++)
		{
			// Human spawns sit at x -12, -4, 4 and 12, 0.5 up, at z -20.
			spawnPoints[i] = make("SpawnPoint" + i, null, new Vector3(i * 8 - 12, 0.5f, -20)).transform;
		}
		Transform[] aiSpawnPoints = new Transform[6];
		for (int i = 0; i < aiSpawnPoints.Length; i++)
		{
			// Six bot spawns sit at x -20 to 20 in steps of 8, at z 25.
			aiSpawnPoints[i] = make("AISpawnPoint" + i, null, new Vector3(i * 8 - 20, 0, 25)).transform;
			// Turned 180 degrees to face back along z toward the human spawns at z -20.
			aiSpawnPoints[i].rotation = Quaternion.Euler(0, 180, 0);
		}
		make("FlagLocation0", null, new Vector3(0, 0, 0), typeof(FlagLocation));
		make("FlagLocation1", null, new Vector3(-30, 0, 10), typeof(FlagLocation));
		make("FlagLocation2", null, new Vector3(30, 0, -10), typeof(FlagLocation));
		for (int i = 0; i < 4; i++)
		{
			// Even i goes to x -35 and odd i to 35, the first two at z -25 and the last two at z
			// 35: one ring spot near each corner.
			make("RinguLocation" + i, null, new Vector3(i % 2 == 0 ? -35 : 35, 1, i < 2 ? -25 : 35), typeof(RinguLocation));
		}

		GameObject health = make("HealthPickup", null, new Vector3(-40, 1, 0), typeof(SphereCollider), typeof(HealthItem));
		// Trigger colliders, so cars drive through the pickups and only trigger events fire.
		health.GetComponent<SphereCollider>().isTrigger = true;
		GameObject laser = make("LaserPickup", null, new Vector3(40, 1, 0), typeof(SphereCollider), typeof(LaserItem));
		laser.GetComponent<SphereCollider>().isTrigger = true;
		GameObject weapon = make("PowerWeaponPickup", null, new Vector3(0, 1, 40), typeof(SphereCollider), typeof(PowerWeaponItem));
		weapon.GetComponent<SphereCollider>().isTrigger = true;
		for (int i = 0; i < 2; i++)
		{
			// Two mines 3 apart, at x -60 and -57, well within a mine's default blast radius of 5
			// of each other.
			GameObject mine = make("Mine" + i, null, new Vector3(-60 + i * 3, 0.5f, 40), typeof(SphereCollider), typeof(DamagableTrigger));
			mine.GetComponent<SphereCollider>().isTrigger = true;
		}

		GameObject mainCamera = makeCamera("MainCamera");
		mainCamera.tag = "MainCamera";
		// makeCamera adds no AudioListener, so the main camera gets one here.
		mainCamera.AddComponent<AudioListener>();
		GameObject radar = makeRadar();

		GameObject canvas = make("Canvas", null, typeof(Canvas), typeof(CanvasScaler));
		GameObject hud = make("HUD", canvas.transform, typeof(ScoreFlash), typeof(Text));
		hud.GetComponent<RectTransform>().sizeDelta = new Vector2(800, 600);
		GameObject playerPanel = makePlayerPanel(hud.transform);
		GameObject indicatorPanel = makeIndicatorPanel(hud.transform, mainCamera.GetComponent<Camera>());
		// The indicator tracks the power-weapon pickup; one sprite serves as its target, on-screen
		// and off-screen image.
		Indicator2 indicator = weapon.AddComponent<Indicator2>();
		indicator.canvas = canvas.GetComponent<Canvas>();
		indicator.m_Camera = mainCamera.GetComponent<Camera>();
		// This loads the Prefabs/Indicator resource, so register must have run before any race
		// scene is built.
		indicator.TargetSprite = ((GameObject)Resources.Load("Prefabs/Indicator")).GetComponent<Image>();
		indicator.OnScreenSprite = indicator.TargetSprite;
		indicator.OffScreenSprite = indicator.TargetSprite;
		indicator.displayOffscreen = true;

		make("Chat", canvas.transform, typeof(InputField));
		GameObject quitMenu = make("QuitMenu", canvas.transform);
		quitMenu.SetActive(false);
		make("InGameMenu", canvas.transform, typeof(InGameMenuController)).GetComponent<InGameMenuController>().QuitGameMenu = quitMenu;
		GameObject gameOverButtons = make("GameOverButtons", canvas.transform);
		// Starts hidden; Program watches activeSelf on it to know when the game-over buttons have
		// come up.
		gameOverButtons.SetActive(false);
		GameObject fadeOut = make("FadeOut", canvas.transform);
		fadeOut.SetActive(false);
		make("NetworkInfo", canvas.transform, typeof(NetworkInfo));
		GameObject statue = make("StatueHealth", canvas.transform, typeof(StatueHealthUI));
		statue.GetComponent<StatueHealthUI>().bar = bar("StatueBar", statue.transform);
		ArenaText arena = make("ArenaText", canvas.transform, typeof(ArenaText)).GetComponent<ArenaText>();
		arena.arenaText = text("ArenaName", arena.transform);

		// All of these sit on one GameManager object: Program finds PUNRaceManager by type, then
		// reaches ScoreManager and ChatLogger with GetComponent on that same object.
		GameObject manager = make("GameManager", null, typeof(PhotonView), typeof(PUNRaceManager), typeof(CarSpawner), typeof(AISpawner),
			typeof(ScoreManager), typeof(AudioManager), typeof(AudioSource), typeof(ChatLogger), typeof(CarTeamAssigner),
			typeof(PowerupManager), typeof(LayerAssigner), typeof(Game));

		PUNRaceManager race = manager.GetComponent<PUNRaceManager>();
		race.spawnPoints = spawnPoints;
		// Program.step prints this text whenever it changes.
		race.messagesGUI = text("Messages", canvas.transform);
		race.timeText = text("Time", canvas.transform);
		race.gameModeText = text("GameMode", canvas.transform);
		race.gameOverText = text("GameOver", canvas.transform);
		race.gameOverButtons = gameOverButtons;
		race.fadeOut = fadeOut;
		race.radarCam = radar;
		race.countdownAC = clip("countdown");
		race.goAC = clip("go");
		race.youWonAC = clip("youWon");
		race.youLostAC = clip("youLost");
		race.tenSecondsToGoAC = clip("tenSeconds");
		race.thirtySecondsToGoAC = clip("thirtySeconds");
		race.sixtySecondsToGoAC = clip("sixtySeconds");

		CarSpawner carSpawner = manager.GetComponent<CarSpawner>();
		carSpawner.spawnPoints = spawnPoints;
		carSpawner.cameraPrefab = (GameObject)Resources.Load("Prefabs/PlayerCamera");
		carSpawner.radarPrefab = (GameObject)Resources.Load("Prefabs/Radar");
		carSpawner.playerPrefab = (GameObject)Resources.Load("Prefabs/PlayerPanel");
		carSpawner.indicatorPanelPref = (GameObject)Resources.Load("Prefabs/IndicatorPanel");
		carSpawner.playerPanel = playerPanel;
		carSpawner.indicatorPanel = indicatorPanel;

		manager.GetComponent<AISpawner>().spawnLocations = aiSpawnPoints;
		// Copied when the scene is built, so a later change to Scenes.dummyAI has no effect on a
		// race that is already loaded.
		manager.GetComponent<AISpawner>().dummyAI = dummyAI;
		ScoreManager score = manager.GetComponent<ScoreManager>();
		// Program reads this text as the final scoreboard.
		score.playerScoreText = text("Scores", canvas.transform);
		score.resultScoreText = text("Result", canvas.transform);
		// Program.step prints the newest line of this text as chat.
		manager.GetComponent<ChatLogger>().outputField = text("ChatLog", canvas.transform);

		AudioManager audio = manager.GetComponent<AudioManager>();
		audio.firstBlood = announcer("firstBlood");
		// Ten clips, gotTheFlag0 to gotTheFlag9, rather than the two of an announcer set.
		audio.playerGotTheFlagAC = clips("gotTheFlag", 10);
		audio.singleKill = announcer("singleKill");
		audio.threeKills = announcer("threeKills");
		audio.fourKills = announcer("fourKills");
		audio.fiveKills = announcer("fiveKills");
		audio.sixKills = announcer("sixKills");
		audio.killedByBotACs = announcer("killedByBot");
		audio.redLeadACs = announcer("redLead");
		audio.blueLeadACs = announcer("blueLead");
		audio.greenLeadACs = announcer("greenLead");
		audio.yellowLeadACs = announcer("yellowLead");
		audio.purpleLeadsACs = announcer("purpleLead");
		audio.whiteLeadsACs = announcer("whiteLead");
		audio.orangeLeadsACs = announcer("orangeLead");
		audio.blackLeadsACs = announcer("blackLead");
		makeMusic();
	}

	static GameObject makeCamera(string name)
	{
		// Used for the main camera and, as Prefabs/PlayerCamera, for the CarSpawner's camera
		// prefab; both start at (0, 10, -30).
		GameObject cam = make(name, null, new Vector3(0, 10, -30), typeof(Camera), typeof(SmoothFollow), typeof(BleedBehavior),
			typeof(Thinksquirrel.CShake.CameraShake), typeof(MotionBlur), typeof(DepthOfField), typeof(DrawGui));
		DrawGui draw = cam.GetComponent<DrawGui>();
		draw.ArrowTexture = texture();
		draw.ArrowTextures = textures(4);
		draw.TextureSize = new Vector2(16, 16);
		cam.GetComponent<DepthOfField>().enabled = false;
		return cam;
	}

	static GameObject makeRadar()
	{
		GameObject radar = make("RadarCamera", null, new Vector3(0, 50, 0), typeof(Camera), typeof(RadarEffect));
		// Renders into its own 256 by 256 texture with a 24-bit depth buffer instead of to the
		// screen.
		radar.GetComponent<Camera>().targetTexture = new RenderTexture(256, 256, 24);
		return radar;
	}

	static GameObject makePlayerPanel(Transform parent)
	{
		GameObject panel = make("PlayerPanel", parent, typeof(RectTransform), typeof(UIResizer), typeof(HealthUI));
		// Anchored at the bottom-right corner: UIResizer's offsets (-400, 300 for one player) centre it from there.
		RectTransform rect = panel.GetComponent<RectTransform>();
		rect.anchorMin = new Vector2(1f, 0f);
		rect.anchorMax = new Vector2(1f, 0f);
		HealthUI healthUI = panel.GetComponent<HealthUI>();
		healthUI.healthBar = bar("HealthBar", panel.transform);
		healthUI.boostBar = bar("BoostBar", panel.transform);
		make("Radar", panel.transform, typeof(RawImage));
		make("Ammo", panel.transform, typeof(Text), typeof(GunUI));
		return panel;
	}

	static GameObject makeIndicatorPanel(Transform parent, Camera camera)
	{
		GameObject panel = make("IndicatorPanel", parent, typeof(RectTransform), typeof(IndicatorResizer), typeof(IndicatorPanel));
		// The camera is null for the prefab built in register and is the main camera for the
		// scene's own panel.
		panel.GetComponent<IndicatorPanel>().m_Camera = camera;
		return panel;
	}

	// A kart: body, two weapons with their launchers, the boost effect and the name bar. Human karts take
	// the player controller and targeting; bot karts the navigation agent and, unless dummies, the AI.
	static GameObject makeCar(string name, bool human, bool moving)
	{
		GameObject car = make(name, null, typeof(Rigidbody), typeof(BoxCollider), typeof(PhotonView), typeof(KartController),
			typeof(PlayerHealth), typeof(Player), typeof(ReticleState), typeof(AudioSource), typeof(ENPCHealthBar));
		Rigidbody body = car.GetComponent<Rigidbody>();
		// Mass 10 and drag 0.5 apply to every kart, but bot karts are made kinematic below.
		body.mass = 10f;
		body.drag = 0.5f;
		BoxCollider box = car.GetComponent<BoxCollider>();
		// Centred 0.5 up with a height of 1, so the 2 by 1 by 4 box spans local y 0 to 1.
		box.center = new Vector3(0, 0.5f, 0);
		box.size = new Vector3(2, 1, 4);
		car.GetComponent<Player>().humanOwned = human;
		car.GetComponent<PlayerHealth>().halo = make("Halo", car.transform);

		GameObject bodyModel = make("Body", car.transform, typeof(PhotonView), typeof(CarSelectionModel), typeof(MeshRenderer));
		bodyModel.GetComponent<CarSelectionModel>().m_root = bodyModel.transform;
		make("Radar", car.transform, new Vector3(0, 5, 0), typeof(MeshRenderer)).layer = 5;

		GameObject weapons = make("Weapons", car.transform);
		// Both guns sit 0.5 up and 3 ahead, which is 1 past the front of the 4-long box whose
		// half-length is 2; Gun0 keeps the Gun defaults.
		GameObject gun0 = make("Gun0", weapons.transform, new Vector3(0, 0.5f, 3), typeof(GunIndexer), typeof(Gun));
		GameObject gun1 = make("Gun1", weapons.transform, new Vector3(0, 0.5f, 3), typeof(GunIndexer), typeof(Gun));
		// Gun1 is the power weapon: 10 ammo, a fireTime of 0.25 and 2 projectiles per shot.
		gun1.GetComponent<GunIndexer>().gunIndex = 1;
		Gun power = gun1.GetComponent<Gun>();
		power.maxAmmo = 10;
		power.fireTime = 0.25f;
		power.projectilesPerShot = 2;
		for (int i = 0; i < 2; i++)
		{
			// The launchers are indexed 0 and 1 and are parented to the car, not to Weapons.
			make("Launcher" + i, car.transform, typeof(LauncherIndexer)).GetComponent<LauncherIndexer>().index = i;
		}
		GameObject boost = make("BoostEffect", car.transform, typeof(ParticleSystem));
		// Built inactive; the human controller or the bot AI is handed this object as its boost
		// effect.
		boost.SetActive(false);
		GameObject healthBar = make("HealthBar", car.transform, new Vector3(0, 3, 0), typeof(HealthBar));
		text("Name", healthBar.transform);

		if (human)
		{
			ExamplePlayerController controller = car.AddComponent<ExamplePlayerController>();
			controller.BoostEffect = boost;
			controller.jumpAC = clip("jump");
			controller.EngineSoundPitch = 1f;
			car.AddComponent<NetworkKart>();
			car.AddComponent<CarInput>().enabled = false;
			car.AddComponent<HUD>().vehicle = car.GetComponent<KartController>();
			car.GetComponent<HUD>().speedometer = texture();
			car.GetComponent<HUD>().speedoNeedle = texture();
			ReticleSystem2 lockOn = car.AddComponent<ReticleSystem2>();
			lockOn.EngageDistance = 80f;
			lockOn.LockedWindowMinLimit = new Vector2(0.2f, 0.2f);
			lockOn.LockedWindowMaxLimit = new Vector2(0.8f, 0.8f);
			lockOn.ReticleSize = new Vector2(32, 32);
			lockOn.NormalLocker = texture();
			lockOn.PreLocker = texture();
			lockOn.Locker = texture();
			ReticleSystem markers = car.AddComponent<ReticleSystem>();
			markers.Triangles = textures(5);
			markers.ReticleSize = new Vector2(24, 24);
		}
		else
		{
			// Kinematic, so forces and collisions do not push bot karts.
			body.isKinematic = true;
			// Wide enough to keep the 2 x 4 cars apart.
			car.AddComponent<NavMeshAgent>().radius = 2f;
			if (moving)
			{
				ExampleAIController ai = car.AddComponent<ExampleAIController>();
				ai.boostEffect = boost;
				// Close enough to jump for the flag on its pole.
				ai.flagDistance = 8f;
			}
		}
		return car;
	}

	static GameObject makeRocket()
	{
		GameObject rocket = make("Rocket", null, typeof(Rigidbody), typeof(SphereCollider), typeof(Rocket));
		// With no gravity a rocket does not drop; its collider is a 0.3-radius trigger, so hits
		// arrive as trigger events rather than collisions.
		rocket.GetComponent<Rigidbody>().useGravity = false;
		rocket.GetComponent<SphereCollider>().isTrigger = true;
		rocket.GetComponent<SphereCollider>().radius = 0.3f;
		Rocket r = rocket.GetComponent<Rocket>();
		r.isDummyRocket = false;
		r.isHSRocket = true;
		// Locks form within about 28 units: a locked rocket keeps its target until it is nearly there.
		r.LostDistance = 3f;
		return rocket;
	}

	static GameObject makeFlag()
	{
		GameObject flag = make("Flag", null, typeof(PhotonView), typeof(SphereCollider), typeof(Flag));
		flag.tag = "NoCheck";
		SphereCollider pole = flag.GetComponent<SphereCollider>();
		pole.isTrigger = true;
		pole.radius = 2f;
		// The flag waves 6 up its pole; a car touches the pole at ground level.
		pole.center = new Vector3(0, -5, 0);
		return flag;
	}

	static GameObject makeRingu()
	{
		GameObject ring = make("Ringu", null, typeof(PhotonView), typeof(SphereCollider), typeof(AudioSource), typeof(Ringu));
		ring.tag = "NoCheck";
		ring.GetComponent<SphereCollider>().isTrigger = true;
		ring.GetComponent<SphereCollider>().radius = 2f;
		ring.GetComponent<AudioSource>().clip = clip("ring");
		return ring;
	}

	// The grand prix enemy: wanders between ring spots and shoots at the first player.
	static GameObject makeTruck()
	{
		GameObject truck = make("Truck", null, typeof(Rigidbody), typeof(BoxCollider), typeof(PhotonView), typeof(NavMeshAgent),
			typeof(PlayerHealth), typeof(ReticleState), typeof(TruckWanderer));
		// Layer 12 is no car's (humans use 8-11, bots 13-16), so enemies never pass for a car.
		truck.layer = 12;
		// Kinematic like the bot karts, with a 3 by 2 by 5 box centred on the truck and an agent
		// speed of 6.
		truck.GetComponent<Rigidbody>().isKinematic = true;
		truck.GetComponent<BoxCollider>().center = Vector3.zero;
		truck.GetComponent<BoxCollider>().size = new Vector3(3, 2, 5);
		truck.GetComponent<NavMeshAgent>().speed = 6f;
		PlayerHealth health = truck.GetComponent<PlayerHealth>();
		// 20 health with no regeneration.
		health.maxHealth = 20f;
		health.healthRegenRate = 0f;
		health.isBot = true;
		TruckWanderer wanderer = truck.GetComponent<TruckWanderer>();
		wanderer.agent = truck.GetComponent<NavMeshAgent>();
		// 3.5 ahead, which is 1 past the front of the 5-long box whose half-length is 2.5.
		GameObject gun = make("TruckGun", truck.transform, new Vector3(0, 0, 3.5f), typeof(Gun));
		gun.layer = 12;
		gun.GetComponent<Gun>().fireTime = 3f;
		gun.GetComponent<Gun>().ownerName = "Truck";
		wanderer.gun = gun.GetComponent<Gun>();
		return truck;
	}

	// A grand prix level: the waves, the statue to defend, a turret and a truck spawner.
	static GameObject makeLevel()
	{
		GameObject level = make("Level", null, typeof(WaveSpawner));
		WaveSpawner waves = level.GetComponent<WaveSpawner>();
		// The one Truck prefab fills every wave slot and also goes to the TruckSpawner below.
		GameObject truck = (GameObject)Resources.Load("Truck");
		waves.waves = new Wave[2];
		for (int i = 0; i < waves.waves.Length; i++)
		{
			waves.waves[i] = new Wave();
			// Wave i holds i + 1 trucks: wave 0 has one, wave 1 has two.
			waves.waves[i].objectsToSpawn = new GameObject[i + 1];
			for (int j = 0; j <= i; j++)
			{
				waves.waves[i].objectsToSpawn[j] = truck;
			}
		}
		waves.spawnPoints = new Transform[3];
		for (int i = 0; i < waves.spawnPoints.Length; i++)
		{
			// Wave spawns sit at x -20, 0 and 20, at z 60.
			waves.spawnPoints[i] = make("WaveSpawn" + i, level.transform, new Vector3(i * 20 - 20, 1, 60)).transform;
		}
		GameObject statue = make("angelStatue", level.transform, new Vector3(0, 0, -40), typeof(PhotonView), typeof(BoxCollider), typeof(PlayerHealth));
		// Layer 19 falls outside layers 8 to 17, whose self-collision register turns off.
		statue.layer = 19;
		// The box is centred 3 up and is 6 tall, so the statue spans y 0 to 6 above the level's
		// origin.
		statue.GetComponent<BoxCollider>().center = new Vector3(0, 3, 0);
		statue.GetComponent<BoxCollider>().size = new Vector3(4, 6, 4);
		PlayerHealth statueHealth = statue.GetComponent<PlayerHealth>();
		// 200 health with no regeneration, and isPlayerObject set to false.
		statueHealth.maxHealth = 200f;
		statueHealth.healthRegenRate = 0f;
		statueHealth.isPlayerObject = false;
		// The turret and the trucks aim level from where they stand, 1 up: their guns sit there.
		GameObject turret = make("Turret", level.transform, new Vector3(40, 1, 20), typeof(Turret));
		turret.layer = 12;
		GameObject turretGun = make("TurretGun", turret.transform, typeof(Gun));
		turretGun.layer = 12;
		// The turret's gun has a fireTime of 2 against the truck's 3; the turret and its gun are
		// on layer 12, as the truck is.
		turretGun.GetComponent<Gun>().fireTime = 2f;
		turretGun.GetComponent<Gun>().ownerName = "Turret";
		turret.GetComponent<Turret>().gun = turretGun.GetComponent<Gun>();
		TruckSpawner spawner = make("TruckSpawner", level.transform, new Vector3(-40, 1, 60), typeof(TruckSpawner)).GetComponent<TruckSpawner>();
		spawner.objectToSpawn = truck;
		spawner.unitsToSpawn = 1;
		// One truck per spawn, with a reloadTime of 60.
		spawner.reloadTime = 60f;
		return level;
	}

	static GameObject makeGameMode(int mode)
	{
		Type[] types = { typeof(GameModeDeathMatch), typeof(GameModeGlassCannons), typeof(GameModeFlagger), typeof(GameModeElimination),
			typeof(GameModeRingu), typeof(GameModeRedVsBlue), typeof(GameModeJuicer), typeof(GameModeGrandPrix) };
		GameObject go = make(MODES[mode], null, types[mode]);
		// GetComponent also finds subclasses; if the mode's type is not a BaseGameMode, a plain
		// BaseGameMode is added so the two fields below still have a target.
		BaseGameMode gameMode = go.GetComponent<BaseGameMode>();
		if (gameMode == null)
		{
			gameMode = go.AddComponent<BaseGameMode>();
		}
		// modeName is the MODES entry, the same string that follows GameModes/ in the resource
		// path.
		gameMode.modeName = MODES[mode];
		gameMode.audioClip = clip(MODES[mode]);
		return go;
	}

	static GameObject makeModel(string name) { return make(name, null, typeof(MeshRenderer)); }

	static GameObject makeEffect()
	{
		GameObject effect = make("Effect", null, typeof(ParticleSystem), typeof(CFX_AutoDestructShuriken));
		return effect;
	}
}
