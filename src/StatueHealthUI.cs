/*
 * Each frame, shows the health fraction of the object named "angelStatue" as the scrollbar size,
 * and destroys itself once no object with that name exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatueHealthUI : MonoBehaviour {
    public Scrollbar bar;

    public void Awake() {
        bar.enabled = false;
    }

	void Update () {
        GameObject statue = GameObject.Find("angelStatue");
        if (statue) {
            bar.enabled = true;
            PlayerHealth health = statue.GetComponent<PlayerHealth>();
            if (bar && health) {
                bar.size = health.getHealthAsScalar();
                bar.value = 0;
                
            }
        }
        else {
            Destroy(gameObject);
        }
	}
}
