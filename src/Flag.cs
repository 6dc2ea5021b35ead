/*
 * Runs the networked flag that players pick up and carry for points. The master client places the
 * flag above a random FlagLocation, and an RPC applies the move on every client. A player touching
 * the flag triggers an RPC that parents it to that car on all clients and disables its collider.
 * While the flag is carried, the owner of its PhotonView adds one point per second to the
 * carrier's layer. setFree sends the flag back to a pole through the same placement path.
 */
using UnityEngine;

public class Flag : MonoBehaviour
{
    ScoreManager m_scoreManager;
    public float m_ttl;
    bool m_attached=false;
    PhotonView m_view;
    Player m_attachedPlayer = null;

    Vector3 m_initalScale;
    Quaternion m_initalRot;
    // Use this for initialization
    public void Start ()
    {
        m_scoreManager = (ScoreManager)FindObjectOfType(typeof(ScoreManager));
        m_view = gameObject.GetComponent<PhotonView>();
        // The scale is saved because attaching forces a scale of one. setFlagOnPoleRPC restores it
        // when the flag is freed.
        m_initalRot = transform.rotation;
        m_initalScale = transform.localScale;
        if (PhotonNetwork.isMasterClient)
        {
            moveToRandomSpot();
        }
    }

    public bool isAtattchedToplayer()
    {
        return m_attached;
    }

    public void setFree()
    {
        moveToRandomSpot();
    }

    public void moveToRandomSpot()
    {
        if (PhotonNetwork.isMasterClient)
        {
            // With no FlagLocation in the scene, the flag goes to the world origin.
            Vector3 pos = Vector3.zero;
            FlagLocation[] flagLocation = (FlagLocation[])FindObjectsOfType(typeof(FlagLocation));
            if (flagLocation != null && flagLocation.Length > 0)
            {
                int index = UnityEngine.Random.Range(0, flagLocation.Length);
                // The flag sits 6 units above the chosen location.
                pos = flagLocation[index].transform.position + new Vector3(0, 6f, 0);
            }
            // Sent to All so every client, the master included, detaches and moves the flag the
            // same way.
            m_view.RPC("setFlagOnPoleRPC", PhotonTargets.All, new object[] { pos });
        }
    }

    [PunRPC]
    public void setFlagOnPoleRPC(Vector3 pos)
    {
        transform.parent = null;
        m_attachedPlayer = null;
        m_attached = false;
        // The collider is turned back on so the free flag can trigger a pickup again.
        Collider collider = gameObject.GetComponent<Collider>();
        if (collider)
        {
            collider.enabled = true;
        }
        transform.position = pos;
        transform.localScale = m_initalScale;
    }

    public void OnTriggerEnter(Collider col)
    {
        Player player = col.GetComponentInParent<Player>();
        // The guard uses each client's local state, so only a free flag starts an attach.
        if (player && m_attachedPlayer == null)
        {
            // The player goes by name because the RPC carries a string, and each client resolves
            // it with GameObject.Find.
            m_view.RPC("attachToPlayerRPC", PhotonTargets.All, new object[] { player.gameObject.name});
        }

    }

    [PunRPC]
    public void attachToPlayerRPC(string str)
    {
        GameObject player = GameObject.Find(str);
        if (player)
        {
            AudioManager audioManager = (AudioManager)FindObjectOfType(typeof(AudioManager));
            if (audioManager)
            {
                audioManager.playerGoTheFlag(player.layer);
            }

            Collider collider = gameObject.GetComponent<Collider>();
            if (collider)
            {
                collider.enabled = false;
            }

            m_attachedPlayer = player.GetComponent<Player>();
            transform.parent = player.transform;
            // As a child of the car, the flag follows it 2 units above the car's origin, turned to
            // face backwards.
            transform.localPosition = new Vector3(0, 2, 0);
            transform.localScale = Vector3.one;
            transform.localRotation = Quaternion.Euler(0, 180, 0);
            m_attached = true;
        }
    }

    void Update()
    {
        // Only the view's owner adds points, so each second of carrying scores once and not once
        // per client.
        if (m_view.isMine)
        {
            if (m_attachedPlayer)
            {
                m_ttl += Time.deltaTime;
                // After, for example, 1.02 s of carrying, one point is added and the timer resets
                // to 0. The extra 0.02 s is dropped.
                if (m_ttl > 1.0f)
                {
                    m_scoreManager.addPoints(m_attachedPlayer.gameObject.layer, 1);
                    m_ttl = 0.0f;
                }
            }
        }
    }
}
