/*
 * When enabled, it freezes game time in the single-player campaign and turns on the main camera's
 * DepthOfField effect, unless the "DOF" preference is 0. Disabling it undoes both. If there is no
 * main camera or it has no DepthOfField, the effect step is skipped.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using UnityEngine.SocialPlatforms;

public class DepthOfFieldOnEnable : MonoBehaviour
{
    bool m_useDOF=true;

    public void Awake()
    {
        // A missing "DOF" key counts as on. The preference is read only once here, so a later
        // change applies only to new instances.
        if (PlayerPrefs.GetInt("DOF", 1) == 0)
        {
            m_useDOF = false;
        }
    }

    private void OnEnable()
    {
        if (PUNRaceManager.SINGLE_PLAYER_CAMPAIGN)
        {
            Time.timeScale = 0;
        }

        if (m_useDOF)
        {
            Camera camera = Camera.main;
            if (camera)
            {
                DepthOfField dof = camera.GetComponent<DepthOfField>();
                if (dof)
                {
                    dof.enabled = true;
                }
            }

        }
    }
    

    private void OnDisable()
    {
        if (PUNRaceManager.SINGLE_PLAYER_CAMPAIGN)
        {
            // Time scale goes back to 1, not to whatever it was before this object was enabled.
            Time.timeScale = 1;
        }

        if (m_useDOF)
        {
            Camera camera = Camera.main;
            if (camera)
            {
                DepthOfField dof = camera.GetComponent<DepthOfField>();
                if (dof)
                {
                    dof.enabled = false;
                }
            }


        }

    }
}
