/*
 * Spawns and respawns the local player's networked car and wires it into the camera, radar,
 * health, gun and blood UI. init must run first, because nothing spawns until it sets
 * m_initalized. Update waits for the local player's "carIndex" custom property and makes the first
 * car. After recreateCar clears m_hasCar, Update counts m_repsawnTime down before making the next
 * car. In Elimination mode, recreateCar ends the player once lives run out and tells all clients
 * by RPC. The life count arrives through BaseGameManager.onSetNomLives, which is subscribed only
 * while the component is enabled.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CarSpawn : MonoBehaviour {

	private Color[] m_colors = new Color[2]{Color.red, Color.blue};
	
	private int m_spawnIndex;
	private PhotonView m_view;
	public Transform[] m_spawnLocaitons;
	private string m_robotName;
	private int m_carIndex;
	private SmoothFollow m_camera;
	private GunUI m_gunUI;
	private Camera m_radarCamera;
	private PUNRaceManager m_raceManager;
	public GameObject car;
	private GameObject m_playerPanel;
	private RawImage m_rawImage;
	private BleedBehavior m_blood;
	private HealthUI m_healthUI;
	private int m_CarNumber;
	private int m_nomLives;
	public int layer;
	private int m_carLayer = 0;
	private int m_carLayer2;
	private int m_odd;
	private bool m_dead= false;
	private string m_playerName;
	private bool m_hasCar = false;
	private bool m_hasDied = false;
	private bool m_hasCarIndex = false;

	private bool m_initalized = false;
	/// <summary>
	/// Panel components are looked up only when a panel is given; camera must not be null, because
	/// its BleedBehavior is read at once.
	/// </summary>
	public void init(int carIndex, Transform[] spawnLocaitons, GunUI gunUI, int spawnIndex, SmoothFollow camera, Camera radarCam, GameObject playerPanel, int carNum)
	{ 
		if(playerPanel)
		{
			m_rawImage = playerPanel.GetComponentInChildren<RawImage>();
			m_healthUI = playerPanel.GetComponent<HealthUI>();
			m_gunUI = playerPanel.GetComponentInChildren<GunUI>();
		}
		m_radarCamera = radarCam;
		m_camera = camera;
		m_blood = m_camera.gameObject.GetComponent<BleedBehavior>();
		photonView = gameObject.GetComponent<PhotonView>();
		m_raceManager = (PUNRaceManager)FindObjectOfType(typeof(PUNRaceManager));
		m_carIndex = carIndex;
		m_spawnIndex = spawnIndex;
		m_spawnLocaitons = spawnLocaitons;
		m_view = gameObject.GetComponent<PhotonView>();
		m_carLayer = carIndex;
		m_CarNumber = carNum;
		m_initalized = true;
		Debug.Log("Init car number: " + m_CarNumber);
	}

	public void OnDisable()
	{
		// Mirrors OnEnable, so a disabled spawner leaves no handler on the static event.
		BaseGameManager.onSetNomLives -= onSetNomLives;
	}

	public void OnEnable()
	{
		BaseGameManager.onSetNomLives += onSetNomLives;
	}

	public bool isDead()
	{
		return m_dead;
	}

	public void onSetNomLives(int nomLives)
	{
		m_nomLives = nomLives;
	}

	[PunRPC]
	public void setCarLayer(int carlayer, int evenOdd)
	{
		m_carLayer = carlayer;
		m_odd = evenOdd;
	}

	float m_repsawnTime;

	public void OnGUI()
	{
		bool gameOver = false;
		if(m_raceManager)		
		{
			gameOver = m_raceManager.isGameOver();
		}
	}

	PhotonView photonView;
	public void Update()
	{
		// While dead, the camera follows another living car. The loop keeps the last match, so
		// with the second and third players alive it picks the third.
		if(m_dead  && m_camera.getTarget() == null)
		{
			PlayerHealth healthTarget = null;
			PlayerHealth[] playerHealth= (PlayerHealth[])FindObjectsOfType(typeof(PlayerHealth));
			for(int i =0; i < playerHealth.Length;i++)
			{
				if(playerHealth[i].getHealthAsScalar() > 0 )
				{
					healthTarget = playerHealth[i];
				}
			}

			if(m_camera && healthTarget )
			{
				m_camera.setTarget(healthTarget.transform);
			}
		}
		
		ExitGames.Client.Photon.Hashtable props = PhotonNetwork.player.customProperties;	
		// The "carIndex" property gates all spawning; without it, neither the first spawn nor the
		// respawn timer runs.
		if(!props.ContainsKey("carIndex"))
		{
			m_hasCarIndex = false;
		}else
		{
			m_hasCarIndex = true;
			// m_hasDied limits this branch to the first spawn; later cars come from the timer
			// below.
			if(!m_hasCar && !m_hasDied && m_initalized) //first spawn
			{
				createCar(0.0f, m_carIndex);
				m_hasCar = true;
			}
		}

		// After recreateCar, this counts down each frame; with a respawn time of 3, the car
		// reappears about three seconds later.
		if(!m_hasCar && !m_dead && m_hasCarIndex== true && m_initalized)
		{
			m_repsawnTime -= Time.deltaTime;

			if(m_repsawnTime < 0.0f)
			{
				createCar(3.0f, m_carIndex);
				m_hasCar = true;
			}
		}

	}

	/// <summary>
	/// Does nothing once the game is over, and needs m_spawnLocaitons to hold at least one point,
	/// since it is indexed directly.
	/// </summary>
	public void createCar(float repsawnTime, int carNum)
	{
		ExitGames.Client.Photon.Hashtable props = PhotonNetwork.player.customProperties;
		if(m_raceManager && !m_raceManager.isGameOver() )
		{
			int spawnLocation = 0;
			if(m_spawnLocaitons != null && m_spawnLocaitons.Length >0)
			{
				// Int Random.Range excludes the upper bound: with 4 points this yields 0 to 3.
				spawnLocation =  UnityEngine.Random.Range(0, m_spawnLocaitons.Length);
			}
			
			// On the first spawn, the count of existing karts picks the slot, so cars joining in
			// turn take successive points; 5 karts with 4 points gives 5, which is clamped to 3
			// below.
			if(repsawnTime == 0) //first spawn
			{
				KartController[] controllers= (KartController[])FindObjectsOfType(typeof(KartController));
				if(controllers != null)
				{
					spawnLocation = controllers.Length;
				}
			}


			if(m_spawnLocaitons != null && spawnLocation > m_spawnLocaitons.Length-1){
				spawnLocation = m_spawnLocaitons.Length-1;
			}
			
			if(spawnLocation<0){
				spawnLocation = 0;
			}
			
			// Zeroing y keeps the offset on the ground plane and within 3 units of the point,
			// which spreads out cars that share a point.
			Vector3 pos  = Random.onUnitSphere*3.0f;
			pos.y = 0.0f;

			// PhotonNetwork.Instantiate creates the prefab on all clients, owned by this one.
			car = PhotonNetwork.Instantiate("CarPrefab", m_spawnLocaitons[spawnLocation].position+pos, m_spawnLocaitons[spawnLocation].rotation, 0);
			if(car == null)
			{
				return;
			}
			ExamplePlayerController playerController =  car.GetComponent<ExamplePlayerController>();
			if(playerController)
			{
				playerController.setSmoothCamera(m_camera);
			}

			int carIdx = 0;
			// Offline, the property is ignored and carIdx stays 0; colour then comes from
			// m_carIndex instead.
			if(!PhotonNetwork.offlineMode &&  props != null && props.ContainsKey("carIndex"))
			{
				carIdx = (int)props["carIndex"];
			}

			m_carLayer2 = carIdx; 
			string playerName = PhotonNetwork.player.name;
			if(PhotonNetwork.offlineMode)
			{
				playerName = "Player" + m_spawnIndex;
			}

			m_playerName = playerName;
			Transform tra = car.transform.Find("Body");
			if(tra)
			{
				CarSelectionModel carSelectionMod =  tra.GetComponent<CarSelectionModel>();
				// The model key uses a 1-based number, so m_CarNumber 0 reads "player_Model_1"; a
				// missing key falls back to model 0.
				int loadedCarNum = m_CarNumber+1;
				string modelKey = "player_Model_"+ loadedCarNum;
				if(props != null && props.ContainsKey(modelKey))
				{
					loadedCarNum = (int)props[modelKey];
				}else{
					loadedCarNum = 0;
				}

				if(carSelectionMod )
				{
					carSelectionMod.Init(loadedCarNum);

				}
			}
			Player p = car.GetComponent<Player>();
			if(p)
			{
				p.setName(playerName);
			}

			ExamplePlayerController ep = car.GetComponent<ExamplePlayerController>();
			if(ep)
			{
				ep.setPlayerIndex(m_CarNumber);
			}
			if(PhotonNetwork.offlineMode)
			{
				BaseGameManager.setCarColor(playerName, car, m_carIndex);
			}else
			{
				BaseGameManager.setCarColor(playerName, car, carIdx);
			}
			// Stores the spawned car's layer in the player's custom properties, which Photon syncs
			// to other clients.
			props = PhotonNetwork.player.customProperties;
			props["layer"] = car.layer;
			PhotonNetwork.player.SetCustomProperties(props);

			if(m_healthUI)
			{
				m_healthUI.setCar(car);
			}

			if(car.GetComponent<Rigidbody>()) {
				car.GetComponent<Rigidbody>().isKinematic = false;
			}

			PlayerHealth playerHealth = car.GetComponent<PlayerHealth>();
			if(playerHealth)
			{
				playerHealth.carSpawn = this;
			}

			if(p && m_gunUI)
			{
				m_gunUI.player = p;
			}

			if(m_blood)
			{
				m_blood.setCar(car);
			}
			if(!PhotonNetwork.offlineMode && m_raceManager)
			{
				m_raceManager.AddMessage("Spawned player:<color=red>" + PhotonNetwork.player.name + "</color>");
			}
			if(m_camera){
				m_camera.setTarget(car.transform);
			}
			if(m_radarCamera){
				m_radarCamera.transform.parent = car.transform;
			}
			
			if(m_rawImage && m_radarCamera)
			{
				m_rawImage.texture = m_radarCamera.targetTexture;
			}

			// Control is switched on here only when the race is already running; before the start,
			// the components stay as the prefab has them.
			if(m_raceManager.hasStartedRace()){
				enableControl(car);
				enableControlable(car);
			}
		}
	}

	void enableControlable(GameObject go)
	{
		// Acts on the car field, and any input or controller component missing from the prefab is
		// skipped.
		if(car)
		{
			CarInput carInput = car.GetComponent<CarInput>();
			if(carInput)
			{
				carInput.controlable = true;
			}
			
			ExamplePlayerController playerController= car.GetComponent<ExamplePlayerController>();
			if(playerController)
			{
				playerController.controllable= true;
			}
		}
	}
	
	void enableControl(GameObject go)
	{
		if(car)
		{
			CarInput carInput = car.GetComponent<CarInput>();
			if(carInput)
			{
				carInput.enabled = true;
			}

			ExampleAIController controller= car.GetComponent<ExampleAIController>();
			if(controller)
			{
				controller.enabled = true;
			}
			
			ExamplePlayerController playerController= car.GetComponent<ExamplePlayerController>();
			if(playerController)
			{
				playerController.enabled = true;
			}
		}
	}

	/// <summary>
	/// Sets only the controllable flags, not the components' enabled state.
	/// </summary>
	public void start()
	{

		enableControlable(car);

	}

	public void recreateCar(float respawnTime)
	{
		if(m_raceManager)
		{
			// Outside Elimination, every death respawns. In Elimination, a death respawns only
			// while more than one life remains: 2 lives respawn with 1 left, and the next death
			// eliminates.
			bool createNewPlayerCar = (m_nomLives > 1 && m_raceManager.mode == PUNRaceManager.GameMode.Elimination) || m_raceManager.mode != PUNRaceManager.GameMode.Elimination;
			if(createNewPlayerCar)
			{
				m_repsawnTime = respawnTime;	
				// m_hasDied stops Update's first-spawn branch, so the timer set here controls the
				// respawn.
				m_hasDied = true;
				m_hasCar = false;
				m_nomLives--;
			}else
			{
				// m_dead stops the respawn timer and turns on spectating in Update.
				m_dead = true;
				photonView.RPC("playerEliminatedRPC",PhotonTargets.All, m_playerName, false);
			}
		}
	}
	
	private Transform GetSpawnLocation(){
		bool open = true;
		
		for(int i =0; i < m_spawnLocaitons.Length;i++){
			Vector3 pos = m_spawnLocaitons[i].position;
			RaycastHit[] hits =Physics.SphereCastAll(pos, 4.0f, m_spawnLocaitons[i].forward, 5.0f);
			for(int j =0; j < hits.Length;j++)
			{
				if(hits[j].collider.GetComponentInParent<ExamplePlayerController>() != null)
				{
					open = false;
				}
			}
			if(open)
			{
				return m_spawnLocaitons[i];
			}
		}
		
		return null;
	}
}
