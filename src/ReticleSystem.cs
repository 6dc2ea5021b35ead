/*
 * Draws an on-screen marker over every ReticleState object in front of the main camera, picking
 * the texture by that object's layer. A repeating call refreshes the cached list of ReticleState
 * objects every 0.2 seconds. OnGUI draws from that list only when this object's PhotonView is
 * owned locally, and it skips the ReticleState on this object's root.
 */
using UnityEngine;

public class ReticleSystem : MonoBehaviour {

	private Vector3 WindowsCenter = Vector3.zero;

	public Texture[] Triangles;

	private Transform m_Transform;
	private PhotonView m_view;
	private bool isMasterClient;

	private Camera MainCamera;
	
	private ReticleState m_ReticleState;
	private ReticleState[] Enemies;

	// Reticle'm Size
	public Vector2 ReticleSize;

	void Awake()
	{		
		if(transform) {
			m_view = transform.GetComponent<PhotonView>();
		}
		isMasterClient = m_view.isMine;
		
		m_Transform = transform;
	}
	
	void Start () {

		MainCamera = Camera.main;

		WindowsCenter = new Vector3 (Screen.width * .5f, Screen.height * .5f, 0);
		
		// look for reticle state script on boss - it has to be in the root
		m_ReticleState = m_Transform.root.GetComponent<ReticleState>();
		


		// Objects spawned or destroyed show up only on the next refresh, which is why DrawReticles
		// skips null entries.
		InvokeRepeating("CustomUpdate", 0f, 0.2f);

		
		// look for main camera in scene
		MainCamera = Camera.main;

	}

	void CustomUpdate(){
		// look for other reticle states


		Enemies = FindObjectsOfType(typeof(ReticleState)) as ReticleState[];

	}


	// Draw reticle if enemy in front
	private void DrawReticles()
	{
		if (Enemies == null)
			return;

		
		foreach(ReticleState reticeState in Enemies)
		{
			if(reticeState==null)
				continue;



			Vector3 worldPos = reticeState.transform.position;
			Vector3 Screenpos =  MainCamera.WorldToScreenPoint(worldPos);


			//screen space
			float screenY= Screenpos.y;
			
			// WorldToScreenPoint measures y from the bottom while GUI measures from the top, so y
			// is flipped; at a screen height of 1080, a y of 1000 becomes 80.
			screenY = Screen.height-screenY;
			Screenpos.y = screenY;
			
			
			// z is the distance along the camera's forward axis and is negative behind it, so
			// objects behind the camera get no marker.
			if (Screenpos.z > 0) // is in front
			{

				Screenpos.z = 0;
				
				Vector2 ReticleSize = this.ReticleSize;

				//NOTE: bigger movement
				Rect RockingRect = new Rect(Screenpos.x - ReticleSize.x * .5f, 
				                              Screenpos.y - ReticleSize.y * .5f, 
				                              ReticleSize.x, 
				                              ReticleSize.y);


				if(reticeState != m_ReticleState)
				{
				// Triangles needs at least five textures: four for the named layers and the last
				// for any other layer.
				if(reticeState.gameObject.layer == LayerMask.NameToLayer("PLayer1")){
					GUI.DrawTexture (RockingRect, Triangles[0], ScaleMode.ScaleToFit, true, 0);
				}
				else if(reticeState.gameObject.layer == LayerMask.NameToLayer("PLayer2")){
					GUI.DrawTexture (RockingRect, Triangles[1], ScaleMode.ScaleToFit, true, 0);
				}	
				else if(reticeState.gameObject.layer == LayerMask.NameToLayer("PLayer3")){
					GUI.DrawTexture (RockingRect, Triangles[2], ScaleMode.ScaleToFit, true, 0);
				}
				else if(reticeState.gameObject.layer == LayerMask.NameToLayer("PLayer4")){
					GUI.DrawTexture (RockingRect, Triangles[3], ScaleMode.ScaleToFit, true, 0);
				} else
					GUI.DrawTexture(RockingRect, Triangles[4],ScaleMode.ScaleToFit, true, 0);
				}
			}
			
			
		}

	}


	void OnGUI () {
		
		if (isMasterClient) {
			DrawReticles();
		}
	}

}
