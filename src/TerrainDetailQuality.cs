/*
 * Sets the terrain's detail object distance to the "TERRAIN" quality level times
 * distancerPerLevel, with minDistance as the floor. For example, the default level 2 gives 150,
 * and level 0 gives 0, which is raised to 15.
 */
using UnityEngine;

public class TerrainDetailQuality : MonoBehaviour {
 
    public int minDistance = 15;
    public int distancerPerLevel = 75;
    void Start()
    {
        int value = getQuality("TERRAIN");
        Terrain terrain = gameObject.GetComponent<Terrain>();

        if (terrain)
        {
            int d = value * distancerPerLevel;
            if (d < minDistance)
            {
                d = minDistance;
            }

            terrain.detailObjectDistance = d;
        }
        
    }

    public int getQuality(string propertyName)
    {
        return PlayerPrefs.GetInt(propertyName, 2);

    }
}
