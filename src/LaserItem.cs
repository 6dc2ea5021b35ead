/*
 * Pickup that spawns an optional effect and damages every player on a layer other than the
 * collector's, drawing a short-lived line from the collector to each target.
 */
using UnityEngine;

public class LaserItem : PickupItemBase
{

    public GameObject obj;
    public float damage = 50f;
    public float laserWidth = 1;
    public float laserTTL = 0.5f;
    public Color laserColor = new Color(1, 0, 1);
    protected override void OnPickupCollected(Player kart)
    {
        if (obj)
        {
            Instantiate(obj, this.transform.position, Quaternion.identity);
        }
        // Every PlayerHealth on a layer other than the collector's gets a laser drawn from the
        // collector and takes its damage; same-layer objects, including the collector itself, are skipped.
        PlayerHealth[] players = (PlayerHealth[])FindObjectsOfType(typeof(PlayerHealth));

        for (int i = 0; i < players.Length; i++)
        {
            if (players[i] && players[i].gameObject.layer != kart.gameObject.layer)
            {
                createLaser(kart.transform.position, players[i].transform.position);
                // The final argument is true when the collector is not human-owned.
                players[i].damage(damage, kart.gameObject.name, kart.gameObject.layer, !kart.humanOwned);
            }
        }
    }

    /// <summary>
    /// Builds a two-point additive LineRenderer on a new GameObject. Both the object and the
    /// material created here are destroyed after laserTTL seconds, since a material made at runtime
    /// is not freed along with its object.
    /// </summary>
    public void createLaser(Vector3 p1, Vector3 p2)
    {
        GameObject myLine = new GameObject();

        LineRenderer lr = myLine.AddComponent<LineRenderer>();
        lr.material = new Material(Shader.Find("Particles/Additive"));
        lr.SetColors(laserColor, laserColor);
        lr.SetWidth(laserWidth, laserWidth);
        lr.SetVertexCount(2);
        lr.SetPosition(0, p1);
        lr.SetPosition(1, p2);
        Destroy(myLine, laserTTL);
        Destroy(lr.material, laserTTL);
    }
}
