/// <summary>
/// Runs one networked match round. The master client reads game settings from its Photon player
/// properties and broadcasts them with setInfoRPC, and each client uses them to load the game mode
/// prefab. Update moves the race from pre-start through a countdown on the shared network clock to
/// racing. When the game length is above one, a second time-attack timer can end the round. endRace
/// leads through winLoseRPC and two fades, then to the next scene or to the single-player game-over
/// buttons. Both countdowns share startTimestamp, and many steps run only on the master client,
/// which relays results by RPC.
/// </summary>
public class PUNRaceManager : Photon.PunBehaviour {
	private const int messageCount = 6;
	public UnityEngine.UI.Text gameModeText;
	public UnityEngine.AudioClip gameModeOneliner;
	public BaseGameMode m_baseGameMode;
	/// <summary>
	/// Race phase read by handleCountdown: StartCountdown sets COUNTDOWN and startRaceRPC sets
	/// RACING.
	/// </summary>
	private RaceState state;
	/// <summary>
	/// Phase of the time-attack timer, kept apart from state; it reuses startTimestamp, so starting
	/// it replaces the race countdown's target time.
	/// </summary>
	private RaceState timeState;
	public PUNRaceManager.GameMode mode;
	public SmoothFollow cameraControl;
	public UnityEngine.UI.Text lapGUI;
	public UnityEngine.UI.Text positionGUI;
	public UnityEngine.UI.Text speedGUI;
	public UnityEngine.UI.Text messagesGUI;
	public UnityEngine.Sprite noCar;
	public UnityEngine.Sprite[] carSprites;
	public UnityEngine.UI.Image[] playerIcons;
	public UnityEngine.UI.Text[] playerNames;
	public UnityEngine.GameObject radarCam;
	private UnityEngine.GameObject car;
	private bool m_startedRace;
	public float raceTime;
	/// <summary>
	/// Photon network time at which the active countdown reaches zero, set by StartCountdown,
	/// StartTimeAttack or setTimeTextRPC.
	/// </summary>
	public double startTimestamp;
	public UnityEngine.Transform[] spawnPoints;
	/// <summary>
	/// Last whole second shown, so the countdown tick plays once per second rather than every
	/// frame.
	/// </summary>
	private int m_timeSeconds;
	[UnityEngine.SerializeField]
	private UnityEngine.UI.InputField messageWindow;
	private System.Collections.Generic.Queue<string> messages;
	private UnityEngine.AudioSource m_audio;
	public UnityEngine.AudioClip countdownAC;
	public UnityEngine.AudioClip goAC;
	private PhotonView m_view;
	public UnityEngine.GameObject fadeOut;
	public UnityEngine.UI.Text timeText;
	public UnityEngine.AudioClip tenSecondCountDown;
	private int m_killLimit;
	private bool m_startTimeAttack;
	public UnityEngine.AudioClip[] killedByABotAC;
	public UnityEngine.AudioClip[] monsterKillAC;
	public UnityEngine.AudioClip[] humlimationAC;
	public static int SCENARIO_INDEX;
	public UnityEngine.AudioClip onScoreAttackAC;
	private int m_botCount;
	private int m_gameLength;
	/// <summary>
	/// Cached by GetRs once per second from CustomUpdate; GetPlayersRs hands out this cache.
	/// </summary>
	private ReticleState[] PlayerReticleStates;
	private AudioManager m_audioManager;
	private int m_gameLimit;
	public UnityEngine.AudioClip tenSecondsToGoAC;
	public UnityEngine.AudioClip thirtySecondsToGoAC;
	public UnityEngine.AudioClip sixtySecondsToGoAC;
	private ChatLogger m_chatLogger;
	public UnityEngine.GameObject fadeIn;
	private int m_playerDead;
	private bool m_humanDead;
	private bool m_gameOver;
	public UnityEngine.AudioClip youWonAC;
	public UnityEngine.AudioClip youLostAC;
	private bool m_gameOverShown;
	public UnityEngine.GameObject gameOverButtons;
	private bool m_initalized;
	/// <summary>
	/// Game mode as an int, cast to GameMode and sent by RPC in that form.
	/// </summary>
	private int m_gameMode;
	private bool m_randomizeModes;
	/// <summary>
	/// Set by the first endRace so later calls only log.
	/// </summary>
	private bool m_endRace;
	/// <summary>
	/// Makes winLoseRPC award experience and show the result once per round.
	/// </summary>
	private bool m_resultGiven;
	public UnityEngine.UI.Scrollbar expBar;
	public UnityEngine.UI.Text gameOverText;
	public UnityEngine.AudioClip ac;
	/// <summary>
	/// Eliminated players by name; the value is true for bots, and playerEliminatedRPC counts the
	/// false entries as humans.
	/// </summary>
	private System.Collections.Generic.Dictionary<string, bool> m_eliminatedPlayers;
	private System.Collections.Generic.List<CarRaceControl> carControllers = new System.Collections.Generic.List<CarRaceControl>();
	/// <summary>
	/// Starts at -1 so roomInfo publishes the first loaded level.
	/// </summary>
	private int m_roomIndex = -1;
	/// <summary>
	/// Starts at 100, outside the 60, 30 and 10 second cues, so playCountDown does not treat any
	/// cue as already played.
	/// </summary>
	private int m_countDown = 100;
	/// <summary>
	/// Seconds in the time attack; setInfoRPC replaces it when the game length is above 1.
	/// </summary>
	public int timeAttackTime = 30;
	public static bool SINGLE_PLAYER_CAMPAIGN = false;
	public void OnLevelWasLoaded(int level) {
		// Turns back on the Photon message queue that LoadNextLevelRPC pauses before a scene load.
		PhotonNetwork.isMessageQueueRunning = true;
	}
	public void Awake() {
		this.m_audioManager = base.gameObject.GetComponent<AudioManager>();
		this.m_eliminatedPlayers = new System.Collections.Generic.Dictionary<string, bool>();
		// The mode is read from the local properties early, so it holds a value before setInfoRPC
		// arrives.
		ExitGames.Client.Photon.Hashtable properties = PhotonNetwork.player.customProperties;
		if (properties.ContainsKey("gameMode")) {
			int gameMode = (int)properties["gameMode"];
			this.mode = (PUNRaceManager.GameMode)gameMode;
		}
		this.m_audio = base.gameObject.GetComponent<UnityEngine.AudioSource>();
		if (this.fadeIn != null) {
			this.fadeIn.SetActive(true);
		}
	}
	public void killedSelf() {
		if (this.m_audioManager != null) {
			this.m_audioManager.killedByBot();
		}
	}
	public void killedPlayer(int killSpree, int killerPlayer) {
		if (this.m_audioManager != null) {
			this.m_audioManager.killedPlayer(killSpree, killerPlayer);
		}
	}
	public void killedByABot() {
		if (this.m_audioManager != null) {
			this.m_audioManager.killedByBot();
		}
	}
	public bool isLeader(int playerIndex) {
		return this.m_baseGameMode.isLeader(playerIndex);
	}
	public void playRandomAudio(UnityEngine.AudioClip[] audioClips) {
		if (this.m_audio != null) {
			int index = UnityEngine.Random.Range(0, audioClips.Length);
			this.m_audio.PlayOneShot(audioClips[index]);
		}
	}
	public void Start() {
		this.m_chatLogger = base.gameObject.GetComponent<ChatLogger>();
		this.m_killLimit = 10;
		this.m_view = base.gameObject.GetComponent<PhotonView>();
		// A client that joins late asks the master for the settings that updateInfo already
		// broadcast.
		if (!PhotonNetwork.isMasterClient) {
			base.photonView.RPC("getGameMode", PhotonTargets.MasterClient, new object[] {
				PhotonNetwork.player
			});
		}
		this.updateInfo();
		// CustomUpdate runs once a second to refresh the ReticleState cache.
		base.InvokeRepeating("CustomUpdate", 0f, 1f);
	}
	[PunRPC]
	public void getGameMode(PhotonPlayer player) {
		// The master replies only after it has its own settings. Before that, the client gets them
		// from the broadcast in updateInfo.
		if (this.m_initalized) {
			this.m_view.RPC("setInfoRPC", player, new object[] {
				this.m_gameLength,
				this.m_gameMode,
				this.m_botCount,
				this.m_randomizeModes
			});
		}
	}
	public void setProperty(string str, int val) {
		ExitGames.Client.Photon.Hashtable properties = PhotonNetwork.player.customProperties;
		properties[str] = val;
		PhotonNetwork.player.SetCustomProperties(properties, null, false);
	}
	private void updateInfo() {
		if (PhotonNetwork.isMasterClient) {
			ExitGames.Client.Photon.Hashtable properties = PhotonNetwork.player.customProperties;
			// A missing game length defaults to 0, which turns off the time attack. The bots and
			// gameMode keys are read without such a default.
			if (!properties.ContainsKey("gameLength")) {
				properties["gameLength"] = 0;
			}
			this.m_gameLength = (int)properties["gameLength"];
			this.m_botCount = (int)properties["bots"];
			this.m_gameMode = (int)properties["gameMode"];
			if (properties.ContainsKey("randomizeModes")) {
				this.m_randomizeModes = (bool)properties["randomizeModes"];
			}
			// Range is exclusive at the top for ints, so online picks 0 to 4 and offline picks 0
			// to 5, which also allows RedVSBlue.
			if (this.m_randomizeModes) {
				int maxMode = 4;
				if (PhotonNetwork.offlineMode) {
					maxMode = 5;
				}
				this.m_gameMode = UnityEngine.Random.Range(0, maxMode + 1);
			}
			this.mode = (PUNRaceManager.GameMode)this.m_gameMode;
			if (this.m_view != null) {
				// Sent to All, so the master also runs setInfoRPC and loads its game mode.
				this.m_view.RPC("setInfoRPC", PhotonTargets.All, new object[] {
					this.m_gameLength,
					this.m_gameMode,
					this.m_botCount,
					this.m_randomizeModes
				});
			}
		}
	}
	[PunRPC]
	public void spawnFlagRPC() {
		if (PhotonNetwork.isMasterClient) {
			PhotonNetwork.Instantiate("Flag", UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity, 0);
		}
	}
	[PunRPC]
	public void setInfoRPC(int gameLength, int gameMode, int bots, bool randomizeModes) {
		this.m_initalized = true;
		this.m_gameLength = gameLength;
		this.m_gameMode = gameMode;
		this.m_botCount = bots;
		this.m_randomizeModes = randomizeModes;
		this.mode = (PUNRaceManager.GameMode)gameMode;
		ExitGames.Client.Photon.Hashtable properties = PhotonNetwork.player.customProperties;
		properties["gameLength"] = gameLength;
		properties["gameMode"] = gameMode;
		properties["randomizeModes"] = randomizeModes;
		properties["bots"] = bots;
		this.mode = (PUNRaceManager.GameMode)gameMode;
		PhotonNetwork.player.SetCustomProperties(properties, null, false);
		// The mode prefab, found by the enum name under GameModes/, is made once and parented
		// here; later setInfoRPC calls only update the values.
		if (this.m_baseGameMode == null) {
			UnityEngine.GameObject gameModeObject = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("GameModes/" + this.mode.ToString()), UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity);
			if (gameModeObject != null) {
				this.m_baseGameMode = gameModeObject.GetComponent<BaseGameMode>();
				gameModeObject.transform.parent = base.transform;
				if (this.gameModeText != null && this.m_baseGameMode != null) {
					this.gameModeText.text = this.m_baseGameMode.getModeName();
				}
				this.m_baseGameMode.init(gameLength, gameMode);
				if (this.m_audio != null) {
					this.m_audio.PlayOneShot(this.m_baseGameMode.audioClip);
				}
			}
		}
		this.m_gameLength = gameLength;
		// Example: gameLength 3 gives (3 - 1) * 60 = 120 seconds. Values of 0 or 1 keep the
		// default 30 and never start the timer.
		if (gameLength > 1) {
			this.timeAttackTime = (gameLength - 1) * 60;
		}
	}
	public void roomInfo() {
		if (PhotonNetwork.isMasterClient) {
			Room room = PhotonNetwork.room;
			// Only rooms with free slots and a privateRoom flag are updated; SceneName is written
			// once per loaded level.
			if (room != null && room.playerCount != room.maxPlayers) {
				ExitGames.Client.Photon.Hashtable properties = room.customProperties;
				if (properties.ContainsKey("privateRoom")) {
					bool privateRoom = (bool)properties["privateRoom"];
					if (this.m_roomIndex != UnityEngine.Application.loadedLevel) {
						properties["SceneName"] = UnityEngine.Application.loadedLevel;
						this.m_roomIndex = UnityEngine.Application.loadedLevel;
						PhotonNetwork.room.SetCustomProperties(properties, null, false);
						// A private room is reopened to joins but is not made visible in listings.
						if (!privateRoom) {
							room.visible = true;
						}
						room.open = true;
					}
				}
			}
		}
	}
	private void handleCountdown() {
		switch (this.state) {
		case RaceState.PRE_START:
			// After a second of raceTime, the master schedules the start 3 seconds ahead on the
			// network clock. It resends each frame until StartCountdown switches the state.
			if (PhotonNetwork.isMasterClient && this.raceTime >= 1f) {
				base.photonView.RPC("StartCountdown", PhotonTargets.All, new object[] {
					PhotonNetwork.time + 3d
				});
			}
			break;
		case RaceState.COUNTDOWN:
			// Example: 2.4 seconds left truncates to 2, so 3 is shown; 0.3 left shows 1.
			int seconds = 1 + (int)(this.startTimestamp - PhotonNetwork.time);
			if (seconds != this.m_timeSeconds) {
				this.m_audio.PlayOneShot(this.countdownAC);
				this.m_timeSeconds = seconds;
			}
			this.messagesGUI.text = string.Empty + (1 + (int)(this.startTimestamp - PhotonNetwork.time));
			// Each client calls StartRace here, but only the master's call sends the RPC.
			if (PhotonNetwork.time >= this.startTimestamp) {
				this.StartRace();
			}
			break;
		case RaceState.RACING:
			// raceTime is reset to 0 by startRaceRPC, so GO! stays up for the first second of
			// racing.
			if (this.raceTime > 1f) {
				this.messagesGUI.text = string.Empty;
			} else {
				this.messagesGUI.text = "GO!";
			}
			break;
		}
	}
	public void playCountDown(UnityEngine.AudioClip clip, int seconds, int timeToPlay) {
		// Plays the clip once, when the remaining seconds hit timeToPlay. m_countDown blocks a
		// replay on the later frames of that same second.
		if (seconds == timeToPlay && this.m_countDown != timeToPlay) {
			if (this.m_audio != null) {
				this.m_audio.PlayOneShot(clip);
			}
			this.m_countDown = seconds;
		}
	}
	private void timeStateCountdown() {
		switch (this.timeState) {
		case RaceState.PRE_START:
			// This method is only called on the master (see Update), so the master alone schedules
			// the end at network time plus timeAttackTime.
			if (PhotonNetwork.isMasterClient && this.raceTime >= 1f) {
				base.photonView.RPC("StartTimeAttack", PhotonTargets.All, new object[] {
					PhotonNetwork.time + this.timeAttackTime
				});
			}
			break;
		case RaceState.COUNTDOWN:
			int seconds = 1 + (int)(this.startTimestamp - PhotonNetwork.time);
			if (seconds != this.m_timeSeconds) {
				this.m_timeSeconds = seconds;
			}
			int remaining = 1 + (int)(this.startTimestamp - PhotonNetwork.time);
			// The master sends the remaining seconds to everyone every frame, and clients update
			// their text and audio cues from it.
			if (remaining >= 0) {
				string remainingText = string.Empty + (1 + (int)(this.startTimestamp - PhotonNetwork.time));
				if (PhotonNetwork.isMasterClient) {
					base.photonView.RPC("setTimeTextRPC", PhotonTargets.All, new object[] {
						remainingText,
						this.startTimestamp
					});
				}
			}
			// When the time runs out, the master ends the race.
			if (PhotonNetwork.time >= this.startTimestamp && PhotonNetwork.isMasterClient) {
				this.endRace();
			}
			break;
		case RaceState.RACING:
			if (this.raceTime > 1f) {
				this.timeText.text = string.Empty;
			}
			break;
		}
	}
	[PunRPC]
	public void setTimeTextRPC(string str, double startTime) {
		// Moves clients to COUNTDOWN and syncs the end time, since StartTimeAttack may reach only
		// some of them.
		this.timeState = RaceState.COUNTDOWN;
		this.startTimestamp = startTime;
		if (this.timeText != null) {
			this.timeText.text = str;
		}
		// Example: 59.6 seconds left gives 1 + 59 = 60, which plays the sixty-second cue.
		int remaining = 1 + (int)(startTime - PhotonNetwork.time);
		this.playCountDown(this.sixtySecondsToGoAC, remaining, 60);
		this.playCountDown(this.thirtySecondsToGoAC, remaining, 30);
		this.playCountDown(this.tenSecondsToGoAC, remaining, 10);
	}
	[PunRPC]
	public void StartTimeAttack(double startTimestamp) {
		this.timeState = RaceState.COUNTDOWN;
		if (this.timeText != null) {
			this.timeText.text = this.timeAttackTime.ToString();
		}
		this.startTimestamp = startTimestamp;
	}
	private void CustomUpdate() {
		this.GetRs();
	}
	private void Update() {
		this.roomInfo();
		this.handleCountdown();
		// The time attack runs only after startRaceRPC sets m_startTimeAttack.
		if (PhotonNetwork.isMasterClient && this.m_startTimeAttack) {
			this.timeStateCountdown();
		}
		this.raceTime += UnityEngine.Time.deltaTime;
		// Sorted every frame by CarRaceControl's own ordering.
		this.carControllers.Sort();
		ExamplePlayerController[] players = (ExamplePlayerController[])UnityEngine.Object.FindObjectsOfType(typeof(ExamplePlayerController));
		for (int i = 0; i < players.Length; i++) {
			// A spawn point is picked for each player on every frame, but it is used only when the
			// player has fallen below y = -30.
			int spawnIndex = UnityEngine.Random.Range(0, this.spawnPoints.Length);
			if (players[i].transform.position.y < -30f && this.spawnPoints[spawnIndex]) {
				players[i].transform.position = this.spawnPoints[spawnIndex].position;
			}
		}
	}
	public void backToMenu() {
		// Resets time scale so the fade and the waits in the coroutine run at normal speed.
		UnityEngine.Time.timeScale = 1f;
		base.StartCoroutine(this.disconnectIE());
	}
	public System.Collections.IEnumerator disconnectIE() {
		this.fadeOutRPC();
		yield return new UnityEngine.WaitForSeconds(1f);
		PhotonNetwork.LeaveRoom();
		// Waits frame by frame for the room to be left and the connection to close before loading
		// scene 0.
		while (PhotonNetwork.room != null) {
			yield return 0;
		}
		PhotonNetwork.Disconnect();
		while (PhotonNetwork.connected) {
			yield return 0;
		}
		// Clears the campaign flag and tells the menu to reopen the single-player screen.
		if (PUNRaceManager.SINGLE_PLAYER_CAMPAIGN) {
			PUNRaceManager.SINGLE_PLAYER_CAMPAIGN = false;
			PUNMenu.BACK_TO_SINGLE_PLAYER = true;
		}
		UnityEngine.Application.LoadLevel(0);
	}
	public void checkForGameOver(int kills, int score, int deaths) {
		// The game mode decides from the kill, score and death counts whether the round is over.
		if (this.m_baseGameMode != null && this.m_baseGameMode.checkForGameOver(kills, score, deaths)) {
			this.endRace();
		}
	}
	[PunRPC]
	public void setPlayerDeadCountRPC(int playerDeadCount) {
		this.m_playerDead = playerDeadCount;
	}
	public bool isGameOver() {
		return this.m_gameOver;
	}
	public void endRace() {
		UnityEngine.Time.timeScale = 1f;
		// Only the first call fades and starts loadLevelIE. Only the view owner sends the RPC that
		// marks everyone's game as over.
		if (!this.m_endRace) {
			if (base.photonView != null && base.photonView.isMine) {
				base.photonView.RPC("fadeOutRPC", PhotonTargets.All, new object[0]);
			}
			base.StartCoroutine(this.loadLevelIE());
			this.m_endRace = true;
		} else {
			UnityEngine.Debug.Log("endRace");
		}
	}
	[PunRPC]
	private void fadeOutRPC() {
		// Only sets the flag read by isGameOver; fadeOutRPC2 turns on the fade object.
		this.m_gameOver = true;
	}
	[PunRPC]
	private void fadeOutRPC2() {
		if (this.fadeOut != null) {
			this.fadeOut.SetActive(true);
		}
	}
	public void reloadLevel() {
		UnityEngine.Time.timeScale = 1f;
		base.StartCoroutine(this.reloadLevelIE());
	}
	public System.Collections.IEnumerator reloadLevelIE() {
		// Health bars are destroyed before the reload; the reload is logged as an analytics event.
		HealthBar[] healthBars = (HealthBar[])UnityEngine.Object.FindObjectsOfType(typeof(HealthBar));
		for (int i = 0; i < healthBars.Length; i++) {
			UnityEngine.Object.Destroy(healthBars[i].gameObject);
		}
		this.fadeOutRPC();
		yield return new UnityEngine.WaitForSeconds(1f);
		int level = UnityEngine.Application.loadedLevel;
		Custom_Analytics.ClearDictionary();
		Custom_Analytics.AddString("LoadLevel", level.ToString());
		Custom_Analytics.AddBool("SINGLE_PLAYER_CAMPAIGN", PUNRaceManager.SINGLE_PLAYER_CAMPAIGN);
		Custom_Analytics.SendCustomEvent("ReloadLevel");
		UnityEngine.Application.LoadLevel(UnityEngine.Application.loadedLevel);
	}
	[PunRPC]
	public void winLoseRPC() {
		// Results are given only online or in the single-player campaign, not in an offline match.
		if (PUNRaceManager.SINGLE_PLAYER_CAMPAIGN || !PhotonNetwork.offlineMode) {
			if (!this.m_resultGiven) {
				bool victory = this.checkForVictory();
				// A win gives 50 experience and a loss gives 10; reaching level 2 or 5 sets the
				// CAR3 or CAR4 preference.
				Misc.addExp(victory ? 50 : 10);
				int currentExp = 0;
				int nextLevelExp = 0;
				int level = Misc.calculateExp(out currentExp, out nextLevelExp);
				if (level >= 5) {
					UnityEngine.PlayerPrefs.SetInt("CAR4", 1);
				}
				if (level >= 2) {
					UnityEngine.PlayerPrefs.SetInt("CAR3", 1);
				}
				if (victory) {
					ScoreFlash.Push("YOU WON!");
					this.m_audio.PlayOneShot(this.youWonAC);
					// A win records SCENARIO_INDEX as the highest level reached.
					Misc.setMaxLevel(PUNRaceManager.SCENARIO_INDEX);
					if (this.gameOverText != null) {
						this.gameOverText.text = "YOU WON!";
					}
				} else {
					ScoreFlash.Push("YOU LOST!");
					this.m_audio.PlayOneShot(this.youLostAC);
					if (this.gameOverText != null) {
						this.gameOverText.text = "YOU LOST!";
					}
				}
				this.m_resultGiven = true;
			}
		}
	}
	public System.Collections.IEnumerator loadLevelIE() {
		float waitTime = 0f;
		if (base.photonView != null) {
			base.photonView.RPC("winLoseRPC", PhotonTargets.All, new object[0]);
		}
		// The result shows for 2 seconds when one is given, then the fade runs, and 5 more seconds
		// pass before the next step.
		if (!PhotonNetwork.offlineMode || PUNRaceManager.SINGLE_PLAYER_CAMPAIGN) {
			waitTime = 2f;
		}
		BaseGameManager.gameOver();
		yield return new UnityEngine.WaitForSeconds(waitTime);
		if (base.photonView != null) {
			base.photonView.RPC("fadeOutRPC2", PhotonTargets.All, new object[0]);
		}
		yield return new UnityEngine.WaitForSeconds(5f);
		// The master moves all clients to the next scene index, or in the campaign shows the
		// game-over buttons once.
		if (PhotonNetwork.isMasterClient) {
			if (!PUNRaceManager.SINGLE_PLAYER_CAMPAIGN) {
				base.photonView.RPC("LoadNextLevelRPC", PhotonTargets.All, new object[] {
					UnityEngine.Application.loadedLevel + 1
				});
			} else if (!this.m_gameOverShown) {
				PUNMenu.BACK_TO_SINGLE_PLAYER = true;
				base.StartCoroutine(this.gameoverManSinglePlayer());
				this.m_gameOverShown = true;
			}
		}
	}
	public bool checkForVictory() {
		bool victory = false;
		ExamplePlayerController localPlayer = null;
		ExamplePlayerController[] players = (ExamplePlayerController[])UnityEngine.Object.FindObjectsOfType(typeof(ExamplePlayerController));
		// The local player is the ExamplePlayerController whose PhotonView is owned here. Its
		// layer is used as the player index for isLeader.
		for (int i = 0; i < players.Length; i++) {
			PhotonView view = players[i].gameObject.GetComponent<PhotonView>();
			if (view != null && view.isMine) {
				localPlayer = players[i];
			}
		}
		if (localPlayer != null && this.m_baseGameMode != null) {
			victory = this.m_baseGameMode.isLeader(localPlayer.gameObject.layer);
		}
		return victory;
	}
	public System.Collections.IEnumerator gameoverManSinglePlayer() {
		if (this.gameOverButtons != null) {
			this.gameOverButtons.SetActive(true);
		}
		yield return new UnityEngine.WaitForSeconds(2f);
	}
	[PunRPC]
	public void LoadNextLevelRPC(int levelIndex) {
		UnityEngine.Debug.Log("LoadNextLevel" + levelIndex);
		// Indexes of 5 or more, or past the build's scene count, wrap to scene 1. Example: from
		// scene 4, index 5 loads scene 1.
		if (levelIndex < 5 && levelIndex < UnityEngine.Application.levelCount) {
			// The queue is paused so RPCs are not handled during the load; OnLevelWasLoaded turns
			// it back on.
			PhotonNetwork.isMessageQueueRunning = false;
			PhotonNetwork.LoadLevel(levelIndex);
		} else {
			PhotonNetwork.isMessageQueueRunning = false;
			PhotonNetwork.LoadLevel(1);
		}
	}
	public void addBotMessage(string botname, string message) {
		if (message != null && !message.Equals(string.Empty)) {
			this.AddMessage("<color=red>" + botname + "</color>: " + message, true);
		}
	}
	public void onAddString(UnityEngine.UI.InputField text) {
		if (text.text != null && !text.text.Equals(string.Empty)) {
			this.AddMessage("<color=red>" + PhotonNetwork.player.name + "</color>: " + text.text, true);
			text.text = string.Empty;
		}
	}
	public void AddMessage(string message, bool chatLog = false) {
		if (message != null && !message.Equals(string.Empty)) {
			base.photonView.RPC("AddMessage_RPC", PhotonTargets.All, new object[] {
				message,
				chatLog
			});
		}
	}
	[PunRPC]
	private void AddMessage_RPC(string message, bool chatLog) {
		// Chat lines go to the ChatLogger, while other messages flash on screen only when online.
		if (!chatLog) {
			if (!PhotonNetwork.offlineMode) {
				ScoreFlash.Push(message);
			}
		} else {
			// Looked up again in case the RPC arrives before Start has cached the logger.
			if (this.m_chatLogger == null) {
				this.m_chatLogger = base.gameObject.GetComponent<ChatLogger>();
			}
			if (this.m_chatLogger != null) {
				this.m_chatLogger.addMessage(message);
			}
		}
	}
	public override void OnMasterClientSwitched(PhotonPlayer newMasterClient) {
		// A new master that never got settings makes and broadcasts them. If the race had started,
		// it sends the start RPC again; startRaceRPC's guard stops a second start.
		if (!this.m_initalized) {
			this.updateInfo();
		}
		if (this.m_startedRace) {
			this.StartRace();
		}
	}
	public void StartRace() {
		if (PhotonNetwork.isMasterClient) {
			// Buffered, so players who join later also get the race start.
			base.photonView.RPC("startRaceRPC", PhotonTargets.AllBuffered, new object[0]);
		}
	}
	[PunRPC]
	public void startRaceRPC() {
		// Ignores repeats, such as a resend after a master switch or the buffered copy.
		if (this.m_startedRace) {
			return;
		}
		this.state = RaceState.RACING;
		if (this.m_audio != null) {
			this.m_audio.PlayOneShot(this.goAC);
		}
		CarSpawner carSpawner = base.gameObject.GetComponent<CarSpawner>();
		if (carSpawner != null) {
			carSpawner.start();
		}
		// The time attack runs only for game lengths above 1, matching the time set in setInfoRPC.
		if (this.m_gameLength > 1) {
			this.m_startTimeAttack = true;
		}
		this.raceTime = 0f;
		this.m_startedRace = true;
	}
	public ReticleState[] GetPlayersRs() {
		return this.PlayerReticleStates;
	}
	private ReticleState[] GetRs() {
		this.PlayerReticleStates = UnityEngine.Object.FindObjectsOfType(typeof(ReticleState)) as ReticleState[];
		return this.PlayerReticleStates;
	}
	[PunRPC]
	public void StartCountdown(double startTimestamp) {
		this.state = RaceState.COUNTDOWN;
		this.startTimestamp = startTimestamp;
	}
	[PunRPC]
	public void eliminatePlayerRPC(string playerName, bool isBot) {
		this.m_eliminatedPlayers[playerName] = isBot;
	}
	[PunRPC]
	public void playerEliminatedRPC(string playerName, bool isBot) {
		// Every client records the elimination, and then this client checks for the end of the
		// round from its own dictionary.
		base.photonView.RPC("eliminatePlayerRPC", PhotonTargets.All, new object[] {
			playerName,
			isBot
		});
		int humansEliminated = 0;
		foreach (System.Collections.Generic.KeyValuePair<string, bool> entry in this.m_eliminatedPlayers) {
			if (!entry.Value) {
				humansEliminated++;
			}
		}
		ScoreManager scoreManager = (ScoreManager)UnityEngine.Object.FindObjectOfType(typeof(ScoreManager));
		// Example: with 4 players the limit is 3, so the round ends on the third elimination or
		// when no humans are left.
		int eliminationLimit = scoreManager.getNomPlayers() - 1;
		int playersEliminated = this.m_eliminatedPlayers.Count;
		int humansAlive = PhotonNetwork.playerList.Length - humansEliminated;
		// Offline, humans alive are counted as the CarSpawn objects that are not dead.
		if (PhotonNetwork.offlineMode) {
			CarSpawn[] carSpawns = (CarSpawn[])UnityEngine.Object.FindObjectsOfType(typeof(CarSpawn));
			humansAlive = 0;
			for (int i = 0; i < carSpawns.Length; i++) {
				if (!carSpawns[i].isDead()) {
					humansAlive++;
				}
			}
		}
		UnityEngine.Debug.Log("humans Alive " + humansAlive + " playersEliminated " + playersEliminated + " playersEliminated " + playersEliminated);
		if (playersEliminated >= eliminationLimit || humansAlive == 0) {
			// Only the master ends the round; the other clients reach the end through its RPCs.
			if (PhotonNetwork.isMasterClient) {
				this.endRace();
			}
		} else {
			ScoreFlash.Push("<color=red>" + playerName + "</color> players eliminated!");
		}
	}
	[PunRPC]
	public void removePlayerRPC(string playerName) {
		if (this.m_eliminatedPlayers.ContainsKey(playerName)) {
			this.m_eliminatedPlayers.Remove(playerName);
		}
	}
	public override void OnPhotonPlayerDisconnected(PhotonPlayer disconnetedPlayer) {
		// The name is taken off every client's elimination list, so it no longer counts toward the
		// limit.
		base.photonView.RPC("removePlayerRPC", PhotonTargets.All, new object[] {
			disconnetedPlayer.name
		});
		UnityEngine.Debug.Log(disconnetedPlayer.name + " disconnected...");
		this.AddMessage(disconnetedPlayer.name + " disconnected...", false);
	}
	public bool hasStartedRace() {
		return this.m_startedRace;
	}
	/// <summary>
	/// The values match the ints in the gameMode property and the prefab names under GameModes/.
	/// </summary>
	public enum GameMode {
		DeathMatch = 0,
		GlassCannons = 1,
		Flagger = 2,
		Elimination = 3,
		Ringu = 4,
		RedVSBlue = 5,
		Juicer = 6,
		GrandPrix = 7
	}
}
