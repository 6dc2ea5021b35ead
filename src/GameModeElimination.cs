/*
 * Runs last-survivor play. Each player gets a fixed number of lives, and deaths are tracked in the
 * "PlayerDeaths" custom property. init resets the local count and hands the life total to
 * ScoreManager and BaseGameManager. checkForAllDead counts living and dead players and AI. When
 * one human is left alone or no human is left, it resets everyone's deaths and ends the race once.
 * checkForGameOver never ends the game.
 */
using UnityEngine;
using System.Collections;
using Photon;

public class GameModeElimination : BaseGameMode
{
    int m_gameLength;
    int m_gameLimit;
    ScoreManager m_scoreManager;
    PUNRaceManager m_raceManager;

    bool m_endRace = false;

    public override void init(int gameLength, int gameMode)
    {
        m_gameLength = gameLength;


        m_scoreManager = (ScoreManager)FindObjectOfType(typeof(ScoreManager));
        m_raceManager = (PUNRaceManager)FindObjectOfType(typeof(PUNRaceManager));
        // The local death count starts at 0, so every player starts with the full number of lives.
        ExitGames.Client.Photon.Hashtable h = PhotonNetwork.player.customProperties;
        h["PlayerDeaths"] = 0;
        PhotonNetwork.SetPlayerCustomProperties(h);

        // Length 0 gives 3 lives, length 1 gives 6, and 2 or more falls back to 3.
        if (m_gameLength < 2)
        {
            m_gameLimit = 3 + (gameLength * 3);
        }
        else
        {
            m_gameLimit = 3;
        }
        if (m_scoreManager)
        {
            m_scoreManager.setNomLives(m_gameLimit);
        }

        BaseGameManager.setNomLives(m_gameLimit);
    }

    public void OnMasterClientSwitched(PhotonPlayer newMasterClient)
    {
    }

    public void checkForAllDead()
    {
        int humanAlive = 0;
        int aiAlive = 0;
        int nomDead = 0;
        bool allHuman = true;
        if (!PhotonNetwork.offlineMode)
        {
            PhotonPlayer[] players = PhotonNetwork.playerList;
            for (int iPlayer = 0; iPlayer < players.Length; iPlayer++)
            {
                ExitGames.Client.Photon.Hashtable h = players[iPlayer].customProperties;
                // A player without the property counts as neither alive nor dead, and it sets
                // allHuman to false, which stops the race from ending below.
                if (h.ContainsKey("PlayerDeaths"))
                {
                    int nomDeaths = (int)h["PlayerDeaths"];
                    // With 3 lives and 2 deaths, one life is left and the player counts as alive.
                    // With 3 deaths they count as dead.
                    int lives = m_gameLimit - nomDeaths;
                    if (lives > 0)
                        humanAlive++;
                    else
                        nomDead++;
                }
                else
                {
                    allHuman = false;
                }
            }
        }
        else
        { 
            // Offline there are no remote players, so each local CarSpawn counts as a human.
            CarSpawn[] humans = (CarSpawn[])FindObjectsOfType(typeof(CarSpawn));

            for (int iHuman = 0; iHuman < humans.Length; iHuman++)
            {
                if (!humans[iHuman].isDead())
                {
                    humanAlive++;
                }
                else
                {
                        nomDead++;
                }
            }
        }
        AISpawn[] ais = (AISpawn[])FindObjectsOfType(typeof(AISpawn));
        for (int iAI = 0; iAI < ais.Length; iAI++)
        {
            if (!ais[iAI].isDead())
            {
                aiAlive++;
            }
            else
            {
                    nomDead++;
            }
        }
        int kills = m_scoreManager.getNomKills();
        int nomLives = m_scoreManager.getNomLives();
        // One human alive, no AI alive and two dead makes allOver true. A lone human with no one
        // dead does not end the game.
        bool allOver = (humanAlive == 1 && aiAlive == 0 && nomDead > 0);
        bool humansLose = (humanAlive == 0);
        Debug.Log("GameMode Elimination " + allOver + " humansLose " + humansLose);
        if (allOver || humansLose)
        {
            // m_endRace makes endRace run only once. Death counts are reset first so a following
            // round starts with full lives.
            if (allHuman && m_raceManager && !m_endRace)
            {
                PhotonPlayer[] players = PhotonNetwork.playerList;
                for (int iPlayer = 0; iPlayer < players.Length; iPlayer++)
                {
                    ExitGames.Client.Photon.Hashtable h = players[iPlayer].customProperties;
                    h["PlayerDeaths"] = 0;
                    players[iPlayer].SetCustomProperties(h);
                }
                m_endRace = true;
                m_raceManager.endRace();
            }
        }
    }

    public override bool isLeader(int playerIndex)
    {
        bool ret = false;
        ScoreManager scoreManager = (ScoreManager)FindObjectOfType(typeof(ScoreManager));
        if (scoreManager)
        {
            ret = scoreManager.hasHighestLives(playerIndex);
        }
        return ret;
    }

    public override bool checkForGameOver(int playersEliminated)
    {
        return false;
    }
}
