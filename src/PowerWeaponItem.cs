/*
 * Pickup that activates weapon weaponIndex on the collector, spawning the PowerWeaponGO resource
 * only for human-owned karts.
 */
using UnityEngine;


public class PowerWeaponItem : PickupItemBase
{
    public int weaponIndex = 1;

    protected override void OnPickupCollected(Player kart)
    {
        if (kart && kart.humanOwned)
        {
            Object.Instantiate(Resources.Load("PowerWeaponGO"), this.transform.position, Quaternion.identity);
        }
        kart.activateWeapon(weaponIndex);

    }

}
