/*
 * Runs a defend-the-statue mode. init network-instantiates the prefab named "Level" followed by
 * PUNRaceManager.SCENARIO_INDEX. While an object named angelStatue exists, every player index
 * counts as leader. The game ends when the statue is gone or the WaveSpawner reports game over.
 */
using UnityEngine;

public class GameModeGrandPrix : BaseGameMode
{
    public override void init(int gameLength, int gameMode)
    {
        string strName = "Level" + PUNRaceManager.SCENARIO_INDEX;
        PhotonNetwork.Instantiate(strName, Vector3.zero, Quaternion.identity, 0);
    }

    public override bool isLeader(int playerIndex)
    {
        bool ret = false;
        GameObject go = GameObject.Find("angelStatue");
        if (go)
        {
            ret = true;
        }
        return ret;
    }

    public override bool checkForGameOver(int kills, int score, int deaths)
    {
        WaveSpawner waveSpawner = (WaveSpawner)FindObjectOfType(typeof(WaveSpawner));
        GameObject go = GameObject.Find("angelStatue");
        if (go == null)
        {
            return true;
        }
        if (waveSpawner.getGameOver())
        {
            return true;
        }

        return false;
    }
}
