/*
 * Plays announcer clips for first blood, kill sprees and lead changes through one AudioSource,
 * choosing clip sets from player layers offset by 8. The kill and lead handlers share m_firstBlood
 * and m_leaderIndex, which holds the layer last seen leading. Every AudioClips set goes through
 * playClip, which waits half a second and then drops the clip if the race manager reports game
 * over. Awake must run first, since it caches the AudioSource and race manager that the later
 * calls use.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using InaneGames;

public class AudioManager : MonoBehaviour {

	private AudioSource m_audio;

	public AudioClips firstBlood;
	public AudioClip[] playerGotTheFlagAC;
	public AudioClips singleKill;
	public AudioClips threeKills;
	public AudioClips fourKills;
	public AudioClips fiveKills;
	public AudioClips sixKills;
	public AudioClips killedByBotACs;
	public AudioClips redLeadACs;
	public AudioClips blueLeadACs;
	public AudioClips greenLeadACs;
	public AudioClips yellowLeadACs;
	public AudioClips purpleLeadsACs;
	public AudioClips whiteLeadsACs;
	public AudioClips orangeLeadsACs;
	public AudioClips blackLeadsACs;
		
	private int m_leaderIndex;
	public bool m_firstBlood;
	private float m_lastClipTime;
	public float lastClipTime = 1.0f;
	private PUNRaceManager m_raceManager;
	
	public void Awake()
	{
		m_audio = gameObject.GetComponent<AudioSource>();
		 m_raceManager= (PUNRaceManager)FindObjectOfType(typeof(PUNRaceManager));
	}
	
	public void playerGoTheFlag(int playerLayer)
	{
		// Layers start at 8, so layer 9 maps to index 1; layers outside the array play nothing.
		int colorIndex = playerLayer-8;
		if(colorIndex >= 0 && colorIndex < playerGotTheFlagAC.Length)
		{
			m_audio.PlayOneShot(playerGotTheFlagAC[colorIndex]);
		}
	}

	public void playerGotTheLead(int playerLayer)
	{
		int colorIndex = playerLayer-8;
		if(colorIndex >= 0 && colorIndex < playerGotTheFlagAC.Length)
		{
			m_audio.PlayOneShot(playerGotTheFlagAC[colorIndex]);
		}
	}

	public void killedByBot(){
		// m_firstBlood is shared with killedPlayer, so whichever death comes first gets the
		// first-blood clip.
		if(!m_firstBlood)
		{
			playClip(firstBlood);
			m_firstBlood = true;
		}
		else
			{
			playClip(killedByBotACs);
		}
	}

	public void playClip(AudioClips ac){
		StartCoroutine(playClipIE(ac));
		m_lastClipTime = 1.0f;
	}

	public IEnumerator playClipIE(AudioClips ac){
		// Because of the wait, the game-over check sees the state at playback time, not at the
		// moment of the call.
		yield return new WaitForSeconds(0.5f);

		if(m_raceManager && !m_raceManager.isGameOver())
		{
			ac.playClip(m_audio);
		}
	}

	public void Update()
	{
		m_lastClipTime -= Time.deltaTime;
	}

	public bool playClip(int killerLayer)
	{
		// Index 4 has no branch and plays nothing; the result is true for any layer below 17,
		// whether or not a clip played.
		int leaderIndex = killerLayer-8;
		if(leaderIndex == 0)
		{
			playClip(redLeadACs);
		}
		
		if(leaderIndex == 1)
		{
			playClip(blueLeadACs);
		}
		
		if(leaderIndex == 2)
		{
			playClip(greenLeadACs);
		}
		
		if(leaderIndex == 3)
		{
			playClip(yellowLeadACs);
		}
		
		if(leaderIndex == 5)
		{
			playClip(purpleLeadsACs);
		}
		
		if(leaderIndex == 6)
		{
			playClip(whiteLeadsACs);
		}
		
		if(leaderIndex == 7)
		{
			playClip(orangeLeadsACs);
		}
		
		if(leaderIndex == 8)
		{
			playClip(blackLeadsACs);
		}
		return leaderIndex < 9;
	}

	public void checkLead(int leader)
	{
		bool hasHighestScore = false;
		PUNRaceManager raceManager= (PUNRaceManager)FindObjectOfType(typeof(PUNRaceManager));
		if(raceManager)
		{
			hasHighestScore = raceManager.isLeader(leader);
			// Announces only when the leader changes; m_leaderIndex holds the layer passed in, not
			// the offset index.
			if(hasHighestScore && m_leaderIndex != leader)
			{
				playClip(leader);
			}
		}
		if(hasHighestScore)
		{
			m_leaderIndex = leader;

		}
	}
	
	public void killedPlayer(int killSpree, int killerLayer)
	{
		if(!m_firstBlood)
		{
			playClip(firstBlood);
			m_firstBlood = true;
			// Stored without asking the race manager, so the first killer counts as leader.
			m_leaderIndex = killerLayer;
		}else
		{
			bool hasHighestScore=false;
			PUNRaceManager raceManager = (PUNRaceManager)FindObjectOfType(typeof(PUNRaceManager));
			if(raceManager)
			{
				hasHighestScore = raceManager.isLeader(killerLayer);
				if(hasHighestScore && m_leaderIndex != killerLayer)
				{
					playClip(killerLayer);
				}
			}
			// A new lead replaces the spree clip. Otherwise the spree count picks one: 4 plays
			// fourKills, and anything under 3, including 0, plays singleKill.
			if(!hasHighestScore || m_leaderIndex == killerLayer)
			{
				if(killSpree<3)
				{
					playClip(singleKill);
				}
				
				if(killSpree == 3)
				{
					playClip(threeKills);
				}
				
				if(killSpree == 4)
				{
					playClip(fourKills);
				}
				
				if(killSpree == 5)
				{
					playClip(fiveKills);
				}
				
				if(killSpree >= 6)
				{
					playClip(sixKills);
				}
			}
			if(hasHighestScore)
			{
				m_leaderIndex = killerLayer;
			}
		}
	}
}
