/*
 * Base class for trigger pickups. When a collider whose parent chain holds a Player enters, the
 * subclass applies its effect locally. PowerupManager then broadcasts the pickup's name, so every
 * client hides the pickup and shows it again 12.5 seconds later.
 */
using UnityEngine;

public abstract class PickupItemBase : MonoBehaviour
{

    //implemented by a child of PickupItemBase
    protected abstract void OnPickupCollected(Player kart);

    private PowerupManager m_powManager;

    public void Start()
    {
        m_powManager = (PowerupManager)FindObjectOfType(typeof(PowerupManager));
    }

    //when the player passes into the trigger, OnPickupCollected() is called
    void OnTriggerEnter(Collider other)
    {
        Player kart = other.gameObject.GetComponentInParent<Player>();
        if (kart != null)
        {
            OnPickupCollected(kart);

            // The object name is the key the RPC uses to find this pickup. With duplicate names,
            // GameObject.Find resolves to just one of them.
            m_powManager.collectPowerUp(gameObject.name);

        }
    }

    public void collectPowerupRPC()
    {
        Hide();
        Invoke("Show", 12.5f);
    }

    void Hide()
    {
        gameObject.SetActive(false);
    }

    void Show()
    {
        gameObject.SetActive(true);
    }
}
