/*
 * Relays pickup collection over Photon. collectPowerUp sends an RPC to all clients, including the
 * sender, and each client finds the named object and runs its shared hide-and-respawn routine.
 */
using UnityEngine;

public class PowerupManager : MonoBehaviour
{
    public PhotonView m_view;
    private void Start()
    {
        m_view = this.gameObject.GetComponent<PhotonView>();
    }
    public void collectPowerUp(string str)
    {
        // Without a PhotonView nothing is sent, so the pickup stays visible.
        if (m_view)
        {
            m_view.RPC("collectPowerUpRPC", PhotonTargets.All, str);
        }

    }

    [PunRPC]
    public void collectPowerUpRPC(string str)
    {
        Debug.Log("collectPowerup " + str);
        GameObject obj = GameObject.Find(str);
        if (obj)
        {
            // Every pickup type hides and returns through the shared base.
            PickupItemBase pickup = obj.GetComponent<PickupItemBase>();
            if (pickup)
            {
                pickup.collectPowerupRPC();
            }
        }
    }
}
