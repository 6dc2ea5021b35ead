/*
 * Creates the car, camera, radar and HUD set for each local human player and splits the screen
 * among them. Awake first collects the components and scene cameras that spawnHumanCars relies on,
 * then spawns right away. Online there is one local player. Offline the count comes from the
 * "humanPlayers" custom property of the local player. The first player reuses the scene's follow
 * camera, radar camera and panels. Each later player gets cloned copies. Every slot's UI and
 * camera are then resized for (player count, slot) and handed to its own CarSpawn.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using ExitGames.Client.Photon;

public class CarSpawner : MonoBehaviour
{
    public Transform[] spawnPoints;
    RadarEffect radarCam;
    SmoothFollow cameraControl;
    GunUI gunUI;
    PUNRaceManager m_raceManager;
    GameObject car;

    public GameObject radarPrefab;
    public GameObject cameraPrefab;
    public GameObject playerPrefab;

    public GameObject playerPanel;
    public GameObject indicatorPanel;
    public GameObject indicatorPanelPref;

    private HealthUI m_healthUI;

    /// <summary>
    /// The lookups must come before spawnHumanCars, which reads cameraControl, radarCam, gunUI and
    /// playerPanel.
    /// </summary>
    public void Awake()
    {
		m_raceManager = gameObject.GetComponent<PUNRaceManager>();
        gunUI = gameObject.GetComponent<GunUI>();
        cameraControl = (SmoothFollow)FindObjectOfType(typeof(SmoothFollow));
        radarCam = (RadarEffect)FindObjectOfType(typeof(RadarEffect));

        if (playerPanel)
        {
            m_healthUI = playerPanel.GetComponent<HealthUI>();
        }

        spawnHumanCars();
    }

    private void spawnHumanCars()
    {
        // Online play always spawns a single local car. Offline, a property value of 3 gives three
        // split-screen slots, 0 to 2.
        int nomCams = 1;
        int humanTypeIndex = 0;
        if (PhotonNetwork.offlineMode)
        {
            nomCams = (int)PhotonNetwork.player.customProperties["humanPlayers"];
            humanTypeIndex = 0;
        }

        IndicatorResizer indicatorResizer = indicatorPanel.gameObject.GetComponent<IndicatorResizer>();
        // The scene's indicator panel is sized as slot 0 of nomCams and tied to the scene follow
        // camera.
        if (indicatorResizer && cameraControl)
        {
            indicatorResizer.init(nomCams, 0, cameraControl.GetComponent<Camera>());
        }

        // All CarSpawn components are added before any is initialised, so every slot exists when
        // the second loop runs.
        CarSpawn[] carSpawn = new CarSpawn[nomCams];
        for (int iCam = 0; iCam < nomCams; iCam++)
        {
            carSpawn[iCam] = gameObject.AddComponent<CarSpawn>();
        }
        for (int iCam = 0; iCam < nomCams; iCam++)
        {
            // Slot 0 uses the scene radar's camera. If the scene has no RadarEffect, cam stays
            // null for that slot.
            Camera cam = null;
            if (radarCam)
            {
                cam = radarCam.GetComponent<Camera>();
            }

            // From slot 1 on, cameraControl, cam and playerPanel are replaced with fresh clones,
            // so the code below works on this slot's objects.
            if (iCam >= 1)
            { 
                if (radarPrefab && radarPrefab)
                {
                    GameObject newCameraPrefab = (GameObject)Instantiate(cameraPrefab, Vector3.zero, Quaternion.identity);
                    if (newCameraPrefab)
                    {
                        cameraControl = newCameraPrefab.GetComponent<SmoothFollow>();
                        // Only the first camera keeps its AudioListener enabled. Unity expects a
                        // single active listener in a scene.
                        AudioListener audioListener = cameraControl.GetComponent<AudioListener>();
                        if (audioListener)
                        {
                            audioListener.enabled = false;
                        }
                    }

                    GameObject newRadarPrefab = (GameObject)Instantiate(radarPrefab, Vector3.zero, Quaternion.identity);
                    if (newRadarPrefab)
                    {
                        cam = newRadarPrefab.GetComponent<Camera>();
                        // Each extra radar renders into its own 256x256 texture with a 24-bit
                        // depth buffer, not to the screen.
                        cam.targetTexture = new RenderTexture(256, 256, 24);
                    }

                    // The new panel becomes playerPanel and is parented beside the previous one.
                    // Because each clone takes its predecessor's parent, all panels end up as
                    // siblings.
                    GameObject prevPanel = playerPanel;
                    playerPanel = (GameObject)Instantiate(playerPrefab, Vector3.zero, Quaternion.identity);
                    playerPanel.transform.SetParent(prevPanel.transform.parent);

                    GameObject newIndicatorPanel = (GameObject)Instantiate(indicatorPanelPref, Vector3.zero, Quaternion.identity);
                    newIndicatorPanel.transform.SetParent(prevPanel.transform.parent);
                    IndicatorPanel indicatorPanelCom = newIndicatorPanel.GetComponent<IndicatorPanel>();
                    if (indicatorPanelCom)
                    {
                        indicatorPanelCom.m_Camera = newCameraPrefab.GetComponent<Camera>();

                        IndicatorResizer newIndicatorResizer = indicatorPanelCom.gameObject.GetComponent<IndicatorResizer>();
                        if (newIndicatorResizer)
                        {
                            newIndicatorResizer.init(nomCams, iCam, cameraControl.GetComponent<Camera>());
                        }
                    }
                }
            }

            if (playerPanel)
            {
                UIResizer uiResizer = playerPanel.gameObject.GetComponent<UIResizer>();
                if (uiResizer)
                {
                    uiResizer.init(nomCams, iCam);
                }
            }

            if (cameraControl)
            {
                // A new CameraResizer is added for each slot. For slot 0 it goes on the scene
                // camera, for later slots on that slot's cloned camera.
                CameraResizer cameraResizer = cameraControl.gameObject.AddComponent<CameraResizer>();
                if (cameraResizer)
                {
                    cameraResizer.init(nomCams, iCam);
                }
            }

            // The player type index is offset by the slot. Offline, slot 2 gets type 2.
            carSpawn[iCam].init(humanTypeIndex+iCam, spawnPoints, gunUI, iCam, cameraControl, cam, playerPanel, iCam);
        }
    }

    /// <summary>
    /// This name is lowercase, so Unity does not call it as Start. When it is invoked, it makes
    /// every ExamplePlayerController in the scene controllable.
    /// </summary>
    public void start()
    {
        ExamplePlayerController[] players = (ExamplePlayerController[])FindObjectsOfType(typeof(ExamplePlayerController));
        for ( int iPlayer=0;iPlayer<players.Length;iPlayer++)
        {
            players[iPlayer].controllable = true;
        }
    }
}
