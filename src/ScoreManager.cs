/*
 * Keeps per-player kills, deaths, points and names in four dictionaries keyed by layer, and shows
 * them as a scoreboard. Changes flow through Photon RPCs. addPoints, addKill and addDeath
 * broadcast a request, and only the master client applies it to its own dictionaries. The master
 * then broadcasts the new absolute value through a set RPC, which every client writes over its
 * copy. A player's entries are created on its first spawn event, or when the master sends existing
 * records to a joining player, and they are removed on disconnect. Each frame, Update builds the
 * scoreboard text for the current game mode and, on the master, runs the race manager's game-over
 * check.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
public class ScoreManager : Photon.PunBehaviour 
{

	/// <summary>
	/// All four dictionaries are expected to hold the same layer keys, because several methods
	/// index one dictionary with keys taken from another and would throw KeyNotFoundException
	/// otherwise.
	/// </summary>
	private Dictionary<int, int> m_score;
	private Dictionary<int, int> m_kills;
	private Dictionary<int, int> m_deaths;
	private Dictionary<int, string> m_name;

	public  Text resultScoreText;
	public  Text playerScoreText;

	private string[] teamNames = {"Red", "Blue"}; 			//team names
	private string[] teamColors = {"Red", "Blue" };			//team colors in html format

	private PUNRaceManager m_raceManager;					//reference to the game manager

	private PhotonView m_view;
	private int m_nomLives;

	private bool m_suicide = false;

	public int getNomPlayers()
	{
		return m_score.Count;
	}

	/// <summary>
	/// Sums the death counts of all players; for example, deaths {a:1, b:2} give 3.
	/// </summary>
	public int getNomLives()
	{
		int nomLives=0;
		foreach (KeyValuePair<int, int> pair in m_deaths) {
			nomLives+=pair.Value;
		}

		return nomLives;
	}

	public int getNomKills()
	{
		int nomKills=0;
		foreach (KeyValuePair<int, int> pair in m_kills) {
			nomKills+=pair.Value;
		}
		
		return nomKills;
	}

	//return true if the player score is the highest
	public bool hasHighestKills(int playerIndex)
	{
		// A tie counts against the player: with kills {a:3, b:3}, both layers get false. Throws if
		// playerIndex has no entry.
		bool highest = true;

		int kills = m_kills[playerIndex];

		foreach (KeyValuePair<int, int> pair in m_kills) {
			if(pair.Key!=playerIndex)
			{
				if(pair.Value>=kills)
					highest=false;
			}
		}
		
		return highest;
	}

	public bool hasHighestPoints(int playerIndex)
	{
		bool highest = true;
		
		int points = m_score[playerIndex];
		
		foreach (KeyValuePair<int, int> pair in m_score) {
			if(pair.Key!=playerIndex)
			{
				if(pair.Value>=points)
					highest=false;
			}
		}
		
		return highest;

	}

	public bool hasHighestLives(int playerIndex)
	{
				bool highest = true;
		
		// Lives are m_nomLives minus deaths; with 3 lives and deaths {a:1, b:1}, neither player is
		// highest, because ties give false.
		int lives = m_nomLives - m_deaths[playerIndex];
		
		foreach (KeyValuePair<int, int> pair in m_deaths) {
						int nomLives = m_nomLives - pair.Value;
			if(pair.Key!=playerIndex)
						{
				if (nomLives >= lives)
					highest = false;
						}
				}
		
				return highest;
		
	}

	//return true if the player has the highest kills
	public bool playerWon()
	{
	
		bool won= true;
		
		// Only a strictly greater count from another layer makes this false, so ties still count
		// as a win; m_kills must contain key 8 or the lookup throws.
		int playerLayer = 8;
		int playerKills = m_kills[playerLayer];
		
		foreach (KeyValuePair<int, int> pair in m_kills) {
			
			if(pair.Key != playerLayer)
			{
				if(pair.Value > playerKills)
					won=false;
			}
		}

		return won;
	}


	// Use this for initialization
	public void Awake() 
	{
		m_view =  gameObject.GetComponent<PhotonView>();
		m_score = new Dictionary<int, int>();
		m_kills = new Dictionary<int, int>();
		m_deaths = new Dictionary<int, int>();
		m_name = new Dictionary<int, string>();
		// The race manager is looked up once here, and Update dereferences it without a check.
		m_raceManager = (PUNRaceManager)  GameObject.FindObjectOfType(typeof(PUNRaceManager));
	}

	public void setNomLives(int nomLives)
	{
		m_nomLives = nomLives;
	}

	//subscribe to events
	public void OnEnable() 
	{
		BaseGameManager.onPlayerSpawn += onPlayerSpawn;
	}
	
	//unsubscribe from events
	public void OnDisable() 
	{
		BaseGameManager.onPlayerSpawn -= onPlayerSpawn;

	}

	public override void OnPhotonPlayerConnected(PhotonPlayer connected)
	{
		
		// Only the master sends the records, and only to the joining player, so a late joiner
		// starts from the current scores.
		if(PhotonNetwork.isMasterClient)
		{
			
			//send the existing scores
			foreach (KeyValuePair<int, string> pair in m_name)
			{
				m_view.RPC ("updateInfoRPC", connected, pair.Key, pair.Value,m_kills[pair.Key], m_deaths[pair.Key], m_score[pair.Key]);
			}	

		}
	}

	//called from client when joined a room
	[PunRPC]
	public void updateInfoRPC(int layer, string name, int kills, int deaths, int score)
	{

		// Values are written outright, so a repeated call for the same layer simply overwrites
		// that record.
		m_name[layer] = name;
		
		if(!m_kills.ContainsKey(layer))
			m_kills[layer]=0;
		
		if(!m_deaths.ContainsKey(layer))
			m_deaths[layer]=0;

		if(!m_score.ContainsKey(layer))
			m_score[layer] =0;
		
		m_deaths[layer] = deaths;
		m_score[layer] = score;
		m_kills[layer] = kills;

	}

	public void onPlayerSpawn(string playerName, int layer)
	{
		//if not inited yet init
		if (!m_kills.ContainsKey (layer)) {
			m_kills [layer] = 0;
			m_score [layer] = 0;
			m_deaths [layer] = 0;
			m_name [layer] = playerName;

			m_view.RPC ("updateInfoRPC", PhotonTargets.All, layer, playerName, m_kills [layer], m_deaths [layer], m_score [layer]);
		}
			
		m_name [layer] = playerName;
	}


	public void addPoints(int layer, int points)
	{
		Debug.Log("player" + layer + " addpoints " + points);

		// Points for a layer this client has no name for are dropped without any RPC.
		if (m_name.ContainsKey (layer)) {
			m_view.RPC ("addPointsRPC", PhotonTargets.All, layer, points);
		}
	}

	[PunRPC]
	public void addPointsRPC(int layer, int points)
	{
		//master client has the true scores needs to send the new score to all clients
		
		if(PhotonNetwork.isMasterClient)
		{	
			//master client updates their list
			m_score[layer]+=points;		
			// The master writes the value locally and also receives its own broadcast, which
			// writes the same number again.
			setPointsRPC(layer,m_score[layer]);
			
			//send new score to all clients
			m_view.RPC("setPointsRPC", PhotonTargets.All, layer, m_score[layer]);
		}
	}
	
	
	[PunRPC]
	public void setPointsRPC (int layer, int kills)
	{
		//update the players points
		m_score[layer]=kills;

	}

	public void addKill(int layer, int killedLayer)
	{
		// The death RPC for the victim is sent before the kill RPC for the killer, and the
		// killer's name travels with it so the master can store it.
		if (m_name.ContainsKey (layer)) {
				m_view.RPC ("addDeathRPC", PhotonTargets.All, killedLayer);
				m_view.RPC ("addKillRPC", PhotonTargets.All, layer, m_name [layer], killedLayer);
		} else {
			Debug.Log("cant find KEY " + layer);
		}

	}

		
	[PunRPC]
	public void addKillRPC(int layer, string name, int killedLayer)
	{
		//only the master client can add scores	
		if (PhotonNetwork.isMasterClient) {
			m_name[layer]=name;
			// Throws if the master has no kills entry for this layer, since ++ on a dictionary key
			// reads the existing value first.
			m_kills [layer]++;	
			setKillsRPC (layer, m_kills [layer]);
			
			m_view.RPC ("setKillsRPC", PhotonTargets.All, layer, m_kills [layer]);
			};
	}


	
	
	[PunRPC]
	public void setKillsRPC (int layer, int kills)
	{
		//update the players points
		m_kills[layer]=kills;
	}

	public override void OnPhotonPlayerDisconnected(PhotonPlayer disconnetedPlayer) 
	{
		
		ExitGames.Client.Photon.Hashtable customProperties = disconnetedPlayer.customProperties;
		
		// The cast requires the leaving player's "layer" custom property to hold an int.
		int layer = (int)customProperties ["layer"];
		
		
		if(m_kills.ContainsKey(layer))
			m_kills.Remove(layer);
		
		if(m_deaths.ContainsKey(layer))
			m_deaths.Remove(layer);
		
		if(m_score.ContainsKey(layer))
			m_score.Remove(layer);
		
		if(m_name.ContainsKey(layer))
			m_name.Remove(layer);
		
		
		
	}

	public void removeKill(int layer, int killedLayer)
	{

		// Runs only locally with no RPC, and clamps at zero: 0 kills becomes -1 and is stored as
		// 0.
		int kills = m_kills [layer];
		kills--;

		if (kills < 0)
			kills =0;

		if (m_name.ContainsKey (layer) && m_name.ContainsKey (killedLayer)) {
			ScoreFlash.Push (m_name [layer] + " killed himself");
		}

		m_kills [layer]=kills;
	}

	public void addDeath(int layer)
	{
			m_view.RPC ("addDeathRPC", PhotonTargets.All, layer);
	}

	[PunRPC]
	public void addDeathRPC(int layer)
	{
		//only the master client can add deaths	
		if (PhotonNetwork.isMasterClient && m_deaths.ContainsKey(layer)) {	
			m_suicide = true;
			m_deaths [layer]++;
			m_view.RPC ("setDeaths", PhotonTargets.All, layer, m_deaths [layer]);
		}
	}
	
	[PunRPC]
	public void setDeaths(int layer, int deaths)
	{

		m_deaths [layer] = deaths;
	}

	// Update is called once per frame
	void Update () 
	{
	
			int nomplayer = 0;	

			string text = string.Empty;


		if (m_name == null)
			return;


		//show the number of waves to be survived in grandprix mode
		if (m_raceManager.mode == PUNRaceManager.GameMode.GrandPrix) {
			
			WaveSpawner spawnner = (WaveSpawner)GameObject.FindObjectOfType(typeof(WaveSpawner));
			
			if(spawnner)
				text += "<color=white>" + spawnner.getWavesToGo() + "</color>  Waves Remaininig!";

		}

		//get the status from all the players
		foreach (KeyValuePair<int, string> pair in m_name) {

			string name = pair.Value;
			// On the master, each player's kills, points and deaths are also passed to the race
			// manager's game-over check, once per player every frame.
			int kills = m_kills [pair.Key];
			int score = m_score [pair.Key];
			int deaths = m_deaths [pair.Key];
			// With 3 lives and 1 death this shows 2; setNomLives must run first, or the count
			// starts from 0.
			int lives = m_nomLives - m_deaths [pair.Key];

			//master client controls the gameover state
			if(PhotonNetwork.isMasterClient)
			m_raceManager.checkForGameOver(kills,score,deaths);

			if (m_raceManager.mode == PUNRaceManager.GameMode.DeathMatch  || m_raceManager.mode == PUNRaceManager.GameMode.GlassCannons) {
				text += "<color=white>" + name + "</color> " + kills + " Kills!";
			}
			
			if (m_raceManager.mode == PUNRaceManager.GameMode.Flagger || m_raceManager.mode == PUNRaceManager.GameMode.Ringu) {
				text += "<color=white>" + name + "</color> " + score + " Points!";
				
			}

			if (m_raceManager.mode == PUNRaceManager.GameMode.Elimination) {
				text += "<color=white>" + name + "</color> " + lives + " Lives!";
			}

			// In RedVSBlue only the first two entries enumerated get a team line, named and
			// coloured by position from teamNames and teamColors; later entries add only a line
			// break.
			if (m_raceManager.mode == PUNRaceManager.GameMode.RedVSBlue) {

				//show the team score instead of player score
				if(nomplayer<2)
				text += "<color=" + teamColors[nomplayer] + "> Team " + teamNames[nomplayer] + "</color><color=white> " + kills + " Kills!</color>" ;
				
			}

			text += "\n";
			
			nomplayer++;
		}
				

		// The same text goes to both UI fields when they are assigned.
		if (playerScoreText)
			playerScoreText.text = text;

		if (resultScoreText)
			resultScoreText.text = text;

	}

}
