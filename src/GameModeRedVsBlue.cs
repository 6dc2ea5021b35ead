/*
 * Ends on kills when the game length is below 2. The limit is 10 + 10 × gameLength, so 0 needs 10
 * kills and 1 needs 20. Longer games never end through this check. The leader is the player with
 * the highest kill count.
 */
using UnityEngine;
using Photon;

public class GameModeRedVsBlue : BaseGameMode
{
    int m_gameLength;
    int m_gameLimit;

    public override void init(int gameLength, int gameMode)
    {
        m_gameLength = gameLength;
        if (gameLength < 2)
        {
            m_gameLimit = 10 + (gameLength * 10);
        }
    }

    public override bool isLeader(int playerIndex)
    {
        bool ret = false;
        ScoreManager scoreManager = (ScoreManager)FindObjectOfType(typeof(ScoreManager));
        if (scoreManager)
        {
            ret = scoreManager.hasHighestKills(playerIndex);
        }
        return ret;
    }

    public override bool checkForGameOver(int kills, int score, int deaths)
    {
        if (m_gameLength < 2)
        {
            return (kills >= m_gameLimit);
        }
        return false;
    }
}
