/*
 * Runs capture the flag. The master client spawns the networked "Flag" prefab at init, respawns it
 * if no Flag has existed for more than noFlagTime seconds, and spawns one when it becomes the new
 * master. Game-over events make the master destroy every flag. When the game length is below 2,
 * the game ends once the score reaches 30 + 30 × gameLength.
 */
using UnityEngine;

public class GameModeFlagger : BaseGameMode
{
    int m_gameLength;
    int m_gameLimit;
    float m_noFlagTime;
    public float noFlagTime = 3.0f;

    public override void init(int gameLength, int gameMode)
    {
        m_gameLength = gameLength;
        if (gameLength < 2)
        {
            // Length 0 needs 30 points and length 1 needs 60.
            m_gameLimit = 30 + (gameLength * 30);
        }
        createFlag();
    }

    public void createFlag()
    {
        if (PhotonNetwork.isMasterClient)
        {
            PhotonNetwork.Instantiate("Flag", Vector3.zero, Quaternion.identity, 0);
        }
    }

    public void Update()
    {
        if (PhotonNetwork.isMasterClient)
        {
            Flag flag = (Flag)FindObjectOfType(typeof(Flag));
            if (flag == null)
            {
                m_noFlagTime += Time.deltaTime;
                // With the default of 3 s, a fourth second without a flag brings a new one.
                // Finding a flag resets the wait.
                if (m_noFlagTime > noFlagTime)
                {
                    Debug.Log("NO_FLAG!");
                    createFlag();
                    m_noFlagTime = 0f;
                }
            }
            else
            {
                m_noFlagTime = 0f;
            }
        }
    }

    public void OnEnable()
    {
        BaseGameManager.onPlayerDieWithFlag += onPlayerDieWithFlag;
        BaseGameManager.onGameOver += onGameOver;
    }

    public void OnDisable()
    {
        // Handlers are removed on disable so the static events stop reaching this component.
        BaseGameManager.onPlayerDieWithFlag -= onPlayerDieWithFlag;
        BaseGameManager.onGameOver -= onGameOver;
    }

    public  void onGameOver()
    {
        if (PhotonNetwork.isMasterClient)
        {
            Flag[] flags = (Flag[])FindObjectsOfType(typeof(Flag));
            for (int iFlag = 0; iFlag < flags.Length; iFlag++)
            {
                PhotonNetwork.Destroy(flags[iFlag].gameObject);
            }
        }
    }

    public void onPlayerDieWithFlag()
    {
        // The RPC goes through the PhotonView found on this object or one of its parents.
        gameObject.GetComponentInParent<PhotonView>().RPC("spawnFlagRPC", PhotonTargets.All, new object[] { });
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
        // Only the client that has just become master creates the flag.
        if( PhotonNetwork.isMasterClient)
        {
            PhotonNetwork.Instantiate("Flag", Vector3.zero, Quaternion.identity, 0);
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
