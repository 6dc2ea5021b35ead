/*
 * On start, disables the main camera's BleedBehavior and enables its DepthOfField. Either step is
 * skipped when that component is absent.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class GameOver : MonoBehaviour
{
    void Start()
    {
        Camera camera = Camera.main;

        BleedBehavior bleedBehavior = camera.GetComponent<BleedBehavior>();
        if (bleedBehavior) {
            bleedBehavior.enabled = false;
        }

        DepthOfField dof = camera.GetComponent<DepthOfField>();
        if (dof) {
            dof.enabled = true;
        }
    }
}
