/*
 * Deactivates its GameObject TimeOut seconds after each time it is enabled.
 */
using UnityEngine;

public class DisableAfterTime : MonoBehaviour {
    public float TimeOut = 3;

    private void OnEnable()
    {
        Invoke("Disable", TimeOut);
    }

    void Disable()
    {
        gameObject.SetActive(false);
    }

}
