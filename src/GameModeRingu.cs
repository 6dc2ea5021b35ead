/*
 * Runs a points mode around a networked "Ringu" object. The master client instantiates it on
 * Awake, and a client that becomes master instantiates another. On game over, every Ringu found is
 * destroyed through PhotonNetwork. The leader is the player with the most points, and when the
 * game length is below 2 the game ends at the score limit.
 */
using UnityEngine;

public class GameModeRingu : BaseGameMode
{
    int m_gameLength;
    int m_gameLimit;
    GameObject m_ringu;

    public void Awake()
    {
        // Creating the ring in Awake means it exists before init runs.
        createRing();
    }

    public void createRing()
    {
        if (PhotonNetwork.isMasterClient)
        {
            PhotonNetwork.Instantiate("Ringu", Vector3.zero, Quaternion.identity, 0);
        }
    }

    public override bool isLeader(int playerIndex)
    {
        bool ret = false;
        ScoreManager scoreManager = (ScoreManager)FindObjectOfType(typeof(ScoreManager));
        if (scoreManager)
        {
            ret = scoreManager.hasHighestPoints(playerIndex);
        }
        return ret;
    }

    public void OnMasterClientSwitched(PhotonPlayer newMasterClient)
    {
        if (PhotonNetwork.isMasterClient)
        {
            PhotonNetwork.Instantiate("Ringu", Vector3.zero, Quaternion.identity, 0);
        }
    }

    public void OnEnable()
    {
        BaseGameManager.onGameOver += onGameOver;
    }

    public void OnDisable()
    {
        BaseGameManager.onGameOver -= onGameOver;
    }

    public void onGameOver()
    {
        // This runs on every client that receives the game-over event, not only the master.
        Ringu[] rings = (Ringu[])FindObjectsOfType(typeof(Ringu));
        for (int iRing = 0; iRing < rings.Length; iRing++)
        {
            PhotonNetwork.Destroy(rings[iRing].gameObject);
        }
    }

    public override void init(int gameLength, int gameMode)
    {
        m_gameLength = gameLength;
        if (gameLength < 2)
        {
            // Length 0 needs 10 points and length 1 needs 20. For longer games the score limit is
            // never checked.
            m_gameLimit = 10 + (gameLength * 10);
        }
    }

    public override bool checkForGameOver(int kills, int score, int deaths)
    {
        if (m_gameLength < 2)
        {
            return (score >= m_gameLimit);
        }
        return false;
    }
}
