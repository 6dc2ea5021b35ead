/*
 * Colours cars and moves them onto per-car layers. In RedVsBlue it also decides each car's team.
 * Callers enter through setCarColor(string, GameObject, int). In RedVsBlue mode the request is
 * routed to the master client. The master gives a car seen for the first time the next team in a
 * 0/1 alternation, colours it, and forwards the team to the other clients through setTeamRPC.
 * Every other mode colours directly with the given car index. The final colouring step also
 * reports the spawn to BaseGameManager and publishes the layer of human-owned cars.
 */
using UnityEngine;
using System.Collections;
using ExitGames.Client.Photon;
using System.Collections.Generic;
using Photon;

public class CarTeamAssigner : PunBehaviour
{
    int m_teamIndex;
    Dictionary<int, bool> m_arrayIndex;
    PUNRaceManager m_raceManager;
    Dictionary<string, int> m_dic;

    /// <summary>
    /// Indexed by car index or team number, so that value must lie in 0..9. Teams 0 and 1 pick the
    /// first two entries, a red tone and a blue tone.
    /// </summary>
    Color[] m_colors = {
                               new Color(1.0f, 0.25f, 0.25f),
                               new Color(0.25f, 0.25f, 1f),
                               new Color(0.25f, 1f, 0.25f),
                               new Color(1f, 1f,0.5f),
                               Color.gray,
                               new Color(0.5f, 0f, 0.5f),
                               Color.white,
                               new Color(1f, 0.5f, 0f),
                               new Color(0, 0, 0, 0),
                               Color.black

    };

    // Use this for initialization
    public void Awake ()
    {
        m_dic = new Dictionary<string, int>();
        m_arrayIndex = new Dictionary<int, bool>();
        for (int iA=0;iA< 10; iA++)
        {
            m_arrayIndex[iA] = false;
        }
        m_raceManager = (PUNRaceManager)FindObjectOfType(typeof(PUNRaceManager));
        // The handler is attached to a static event, so OnDestroy must detach it, or the event
        // would keep calling a destroyed component.
        BaseGameManager.onSetCarColor += setCarColor;
    }

    public void OnDestroy()
    {
        BaseGameManager.onSetCarColor -= setCarColor;
    }

    public void setCarColor(GameObject go, int carIndex)
    {
        if (go)
        {
            Player player = go.GetComponent<Player>();
            if (player)
            {
                // Layer is index + 8, so team 1 or car 1 puts the car on layer 9.
                player.setCarColor(carIndex+8, m_colors[carIndex]);
                BaseGameManager.playerSpawn(go.name, go.layer);
                if (player.humanOwned)
                {
                    // Storing the layer in the owner's custom properties lets other clients read
                    // which layer this human's car is on.
                    ExitGames.Client.Photon.Hashtable h = player.photonView.owner.customProperties;
                    h["layer"] = player.gameObject.layer;

                    player.photonView.owner.SetCustomProperties(h);
                }
            }
        }
    }

    [PunRPC]
    public void masterAssignTeamRPC(string str, int carIndex)
    {
        GameObject go = GameObject.Find(str);
        // A name seen for the first time takes the current team, and the XOR flips 0 to 1 and
        // back. Cars A, B and C get 0, 1 and 0. A repeated name keeps its stored team.
        if( !m_dic.ContainsKey(str))
        {
            m_dic[str] = m_teamIndex;
            m_teamIndex ^= 1;
        }
        setCarColor(go, m_dic[str]);
        // Others only, because the master has already coloured the car itself on the line above.
        photonView.RPC("setTeamRPC", PhotonTargets.Others, new object[] { str, m_dic[str] });
    }

    [PunRPC]
    public void setTeamRPC(string str, int team)
    {
        setCarColor(GameObject.Find(str), team);
    }

    public void setCarColor(string str, GameObject go, int carIndex)
    {
        if (go)
        {
            if (m_raceManager.mode == PUNRaceManager.GameMode.RedVSBlue)
            {
                // Team choice is made only on the master client, so the alternation has one shared
                // order; the master hands each team on to the other clients.
                photonView.RPC("masterAssignTeamRPC", PhotonTargets.MasterClient, new object[] { str, carIndex});
            }
            else
            {
                setCarColor(go, carIndex);
            }
        }
    }
}
