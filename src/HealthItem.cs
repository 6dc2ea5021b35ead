/*
 * Pickup that spawns an optional effect object at its own position and heals the collecting player
 * by val.
 */
using UnityEngine;

public class HealthItem : PickupItemBase
{

    public GameObject obj;
    public float val = 25f;
    public int points = 100;
    protected override void OnPickupCollected(Player kart)
    {
        if (obj)
        {
            Instantiate(obj, this.transform.position, Quaternion.identity);
        }
        kart.heal(val);
    }
}
