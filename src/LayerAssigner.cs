/*
 * Gives each player a car slot through the master client. Each client, on Awake, asks the master
 * for an index. The master picks the lowest slot that is neither marked in m_carsInUse nor in use
 * by a car or published property, and publishes it as the player's "carIndex" custom property.
 * Slots are freed on disconnect, and a new master rebuilds its table from the published indices.
 */
using UnityEngine;
using System.Collections;
using Photon;

/// <summary>
/// LayerAssigner hands each player a free car index
/// </summary>
public class LayerAssigner : PunBehaviour
{
    bool []m_carsInUse;

    public void Awake()
    {
        // Four slots. Slot i matches car layer i + 8.
        m_carsInUse = new bool[4];
        for (int iA=0;iA<m_carsInUse.Length;iA++)
        {
            m_carsInUse[iA] = false;
        }
        // The client passes its own PhotonPlayer so the master can write the result into that
        // player's properties.
        photonView.RPC("setCarIndexRPC", PhotonTargets.MasterClient, new object[] { PhotonNetwork.player });
    }

    public override void OnPhotonPlayerConnected(PhotonPlayer connected)
    {
        // When anyone joins, every Player whose view has an owner refreshes its displayed name.
        Player[] players = (Player[])FindObjectsOfType(typeof(Player));
        for (int iPlayer=0;iPlayer<players.Length;iPlayer++)
        {
            PhotonView view = players[iPlayer].GetComponent<PhotonView>();
            if (view != null)
            {
                PhotonPlayer player = view.owner;
                if (view != null && player != null)
                {
                    players[iPlayer].updateName();
                }
            }
        }
    }

    public override void OnMasterClientSwitched(PhotonPlayer newMasterClient)
    {
        // Only the master fills m_carsInUse in setCarIndexRPC, so a new master marks slots from
        // the indices already published.
        PhotonPlayer[] players = PhotonNetwork.playerList;
        for (int iPlayer = 0; iPlayer < players.Length; iPlayer++)
        {
            if (players[iPlayer] != null && players[iPlayer].customProperties.ContainsKey("carIndex")
                && players[iPlayer].customProperties["carIndex"] is int)
            {
                int index = (int)players[iPlayer].customProperties["carIndex"];
                if (isCarSlot(index))
                {
                    m_carsInUse[index] = true;
                }
            }

        }
    }

    public override void OnPhotonPlayerDisconnected(PhotonPlayer disconnetedPlayer)
    {
        ExitGames.Client.Photon.Hashtable h = disconnetedPlayer.customProperties;
        if (h.ContainsKey("carIndex") && h["carIndex"] is int)
        {
            int index = (int)h["carIndex"];
            // Fallback index 5 is outside the four slots, so it is never freed here.
            if (isCarSlot(index))
            {
                m_carsInUse[index] = false;
            }
        }
        
    }

    private bool isCarSlot(int index)
    {
        // Keeps m_carsInUse reads and writes within 0..3.
        return index >= 0 && index < m_carsInUse.Length;
    }

    /// <summary>
    /// True when the slot is taken, either by a car on layer index + 8 or by a published carIndex.
    /// </summary>
    public bool usedByPlayer(int index, ExamplePlayerController[] players)
    {
        bool ret = false;
        for (int iPlayer = 0; iPlayer < players.Length; iPlayer++)
        {
            if (players[iPlayer].gameObject.layer == index + 8)
            {
                ret = true;
            }
        }
        for (int iPlayer = 0; iPlayer < PhotonNetwork.playerList.Length; iPlayer++)
        {
            // A missing or non-int carIndex stays -1, which matches no slot.
            int carIndex = -1;
            if (PhotonNetwork.playerList[iPlayer].customProperties.ContainsKey("carIndex")
                && PhotonNetwork.playerList[iPlayer].customProperties["carIndex"] is int)
            {
                carIndex = (int)PhotonNetwork.playerList[iPlayer].customProperties["carIndex"];
            }
            if( carIndex == index )
            {
                ret = true;
            }
        }
        return ret;
    }

    [PunRPC]
    public void setCarIndexRPC(PhotonPlayer player)
    {
        if (PhotonNetwork.isMasterClient)
        {
            int layerIndex = -1;
            ExamplePlayerController[] otherPlayers = (ExamplePlayerController[])FindObjectsOfType(typeof(ExamplePlayerController));

            // The first free slot wins. If slots 0 and 2 are taken, the player gets 1.
            for (int iSlot = 0; iSlot < m_carsInUse.Length && layerIndex == -1; iSlot++)
            {
                if (!m_carsInUse[iSlot] && !usedByPlayer(iSlot, otherPlayers))
                {
                    layerIndex = iSlot;
                }
            }

            ExitGames.Client.Photon.Hashtable h = player.customProperties;
            if (layerIndex == -1)
            {
                // When all four slots are taken, index 5 is handed out. It lies outside the array,
                // so no slot is marked, but it is still published.
                layerIndex = 5;
            }
            // A player who already has a carIndex keeps it, and no further slot is reserved for
            // them.
            if (layerIndex != -1 && !h.ContainsKey("carIndex"))
            {
                if (isCarSlot(layerIndex))
                {
                    m_carsInUse[layerIndex] = true;
                }
                h["carIndex"] = layerIndex;
                player.SetCustomProperties(h);
            }
        }
    }
}
