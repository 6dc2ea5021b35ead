using UnityEngine;

/// <summary>
/// Finds the nearest other ReticleState inside a viewport window, moves its state from idle to
/// prelock to locked, and draws lock reticles on the owner.
/// </summary>
public class ReticleSystem2 : MonoBehaviour {
	private Vector3 WindowsCenter = Vector3.zero;
	
	public Texture NormalLocker;
	public Texture PreLocker;
	public Texture Locker;
	public Vector3 offset = Vector3.up;

	
	public Camera MainCamera;
	private Transform m_Transform;
	public Transform m_Target;
	public float EngageDistance;
	
	private ReticleState[] Enemies;
	private ReticleState TargetReticleState;
	private ReticleState m_ReticleState;
	private PhotonView m_view;

	public bool isMasterClient;

	// Reticle'm Size
	public Vector2 ReticleSize;
	// To calculate sattelite position
	private Vector3 LockedPos = Vector3.zero;
	// This float determines how fast reticle will be cathing up the target.
	private float LockingTime = 0.1f;
	// Locking accuracity
	private Vector3 LockOffset = Vector3.zero;
	
	// This vector stores temp screenpos of target.
	private Vector3 tempScreenPosition;
	
	// Lockable screen area limits.
	public Vector2 LockedWindowMinLimit;
	// Lockable screen area limits.
	public Vector2 LockedWindowMaxLimit;

	// Current locking state
	private bool isLocking;
	// Current locked state
	private bool isLocked;
	// Checks if target is in available lock window area. Bool is using for better performance.
	private bool isOutOfWindowbool;
	// If we are locking, its bool isssn't True!
	private bool SetLockingTrue;
	
	private GameObject EnemyCamera;

	public int ObjectsInRage =0;

	private Vector3 velocity = Vector3.zero;

	void Awake()
	{		
		if(transform) {
			m_view = transform.GetComponent<PhotonView>();
		}
		// Requires a PhotonView; non-owners never search, lock or draw.
		isMasterClient = m_view.isMine;
	}
	
	void Start () {
		
		WindowsCenter = new Vector3 (Screen.width * .5f, Screen.height * .5f, 0);
		
		m_Transform = transform;
		
		// look for reticle state script on boss - it has to be in the root
		m_ReticleState = m_Transform.root.GetComponent<ReticleState>();
		
		if (EnemyCamera)
			EnemyCamera.SetActive(false);

		
	}

	/// <summary>
	/// Get/Set the target for missiles.
	/// </summary>
	/// <value>The target.</value>
	public Transform Target
	{
		get
		{
			return m_Target;
		} set {
			m_Target = value;
		}
	}

	//called on start to find the player camera which is a child of the root
	private void FindCamera()
	{

		// The last camera whose follow target has this root's name wins; if none match, MainCamera
		// stays null and LateUpdate retries every frame.
		SmoothFollow[] cams =  GameObject.FindObjectsOfType<SmoothFollow> ();

		if (cams.Length > 0) {
			for( int n=0; n<cams.Length; n++ )
			{	
				//check if the camera is for me 
				if(cams[n].getTarget().name==transform.root.name)
				MainCamera = cams[n].GetComponent<Camera>();
			}
		}
	}
	
	void LateUpdate()
	{
		
		if (!isMasterClient) {
			
			return;
		}
		
		// if no camera - look for it and return
		if (MainCamera == null )
		{

			FindCamera ();
			// Targeting starts on the frame after a camera is found.
			return;
		}

		
		// if no target, look for it
		if(!m_Target)
			FindClosestEnemy();
		
		if(m_Target)
		{
			// Perform the ReticleState
			ReticleState ();
			
			
			
		}
	}
	

	// called when synch on lock position
	[PunRPC]
	private void setTargetRPC(int layer)
	{
		// If no object has this layer, the current target is kept.
		GameObject target = getTargetByLayer(layer);
		if (target) {
			m_Target = target.transform;
			TargetReticleState = m_Target.GetComponent<ReticleState> ();
			Debug.Log("setTargetRPC:" + m_Target.name);
		}
	}


	public GameObject getTargetByLayer(int layer)
	{
		GameObject target = null;
		
		ReticleState[] enemys = (ReticleState[])FindObjectsOfType(typeof(ReticleState));
		
		// The last match wins; returns null when no object has the layer.
		for( int n=0; n<enemys.Length; n++ )
		{
			if(enemys[n].gameObject.layer == layer)
				target = enemys[n].gameObject;
		}


		return target;

	}

	// Draw reticle if enemy in front
	private void DrawReticles()
	{
			// Reset before the null check, so the count is zero whenever nothing is drawn.
			ObjectsInRage=0;

		// Enemies is filled only by FindClosestEnemy, so nothing is drawn until a search has run.
		if (Enemies == null)
			return;
		
		
		foreach(ReticleState reticeState in Enemies)
		{
			if(reticeState==null)
				continue;
			
			Vector3 worldPos = reticeState.transform.position;
			tempScreenPosition =  MainCamera.WorldToScreenPoint(worldPos);
			
			
			//screen space
			float screenY= tempScreenPosition.y;
			
			// Flip to GUI space, which starts top-left.
			screenY = Screen.height-screenY;
			tempScreenPosition.y = screenY;
			
			
			if (tempScreenPosition.z > 0) // is in front
			{
				ObjectsInRage++;
				tempScreenPosition.z = 0;
				
				Vector2 ReticleSize = this.ReticleSize;


				Texture ReticleTexture = NormalLocker;
				
				// see if enemy has prelocked
				
				if(reticeState.GetState() == 1)		// PRELOCK MODE
				{
					// On the first prelock pass, the offset places the lock reticle at screen
					// centre. SetLockingTrue then turns on isLocking at the end of this pass, so
					// easing begins on the next one.
					ReticleTexture = PreLocker;
					
					// locking is now
					if(!isLocking) // could use selected bool
					{
						LockedPos = WindowsCenter;
						LockOffset = LockedPos - tempScreenPosition;
						
						
					}
					
					if(isLocking)
					{
						// velocity carries state between calls. With LockingTime 0.1 s the offset
						// eases to zero, sliding the lock reticle from centre onto the target.
						LockOffset = Vector3.SmoothDamp(LockOffset, Vector3.zero, ref velocity , LockingTime);
						
						// We calculating here when to track and when not.
						LockedPos = tempScreenPosition + LockOffset;
						
						// Lock completes once the reticle is within 5 pixels of the target; Locked
						// clears isLocking, which stops the easing.
						if(LockOffset.magnitude < 5)
						{
							Locked ();
						}
						
						//NOTE: bigger movement
						Rect RockingRect = new Rect(LockedPos.x - ReticleSize.x * .5f, 
						                            LockedPos.y - ReticleSize.y * .5f, 
						                            ReticleSize.x, 
						                            ReticleSize.y);


						if(reticeState != m_ReticleState)
						GUI.DrawTexture (RockingRect, Locker, ScaleMode.StretchToFill, true, 0);
					}
					
					if(SetLockingTrue)
					{
						isLocking = true;
						SetLockingTrue = false;
					}
					
				}
				
				// State 2 replaces the prelock texture for the target box.
				if(reticeState.GetState() == 2)		// LOCKED
					ReticleTexture = Locker;
				
				
				// draw box
				
				//NOTE: bigger movement
				Rect ReticleRect = new Rect(tempScreenPosition.x - ReticleSize.x * .5f, 
				                            tempScreenPosition.y - ReticleSize.y * .5f, 
				                            ReticleSize.x, 
				                            ReticleSize.y);
				

				//don't draw on me
				if(reticeState != m_ReticleState)
					GUI.DrawTexture (ReticleRect, ReticleTexture, ScaleMode.StretchToFill, true, 0);
			}
			
			
		}
		return;
	}

	// Reticle Logic
	private void ReticleState()
	{
		// get distance between target and bullet
		
		Vector3 dir = m_Target.position - m_Transform.position;
		float distance = dir.magnitude;
		
		
		// compare with engage distance property
		if(distance < EngageDistance && TargetReticleState != null && !isLocked)				// PRELOCK
		{
			// Raised on every in-range frame until locked; DrawReticles turns it into isLocking.
			SetLockingTrue = true;
			//Prelock
			TargetReticleState.SetState(1);
			
		}
		
		// return to normal if locking was broken
		if(isOutOfWindow(m_Target.position))
		{

			// Without a target state, the out-of-window target is kept as is.
			if(!TargetReticleState)
				return;

			TargetReticleState.SetState(0);
			// Clearing the target makes the next LateUpdate search again, and clearing isLocked
			// lets prelock restart.
			Target = null;
			
			if (EnemyCamera) {
				EnemyCamera.SendMessage("ResetTarget");
			}
			isLocked = false;
		}
	}

	// Lock On
	private void Locked()
	{
		// Precondition: TargetReticleState is not null.
		TargetReticleState.SetState(2);
		isLocking = false;
		isLocked = true;

		if(m_Target && EnemyCamera)
		{
			EnemyCamera.SetActive(true);
			EnemyCamera.SendMessage("SetTarget",m_Target);
		}

	}
	
	/// <summary>
	/// Rescans all ReticleState objects, which also refreshes Enemies for drawing. Among objects on
	/// other layers inside the window it picks the nearest; comparing sqrMagnitude keeps the same
	/// order without a square root.
	/// </summary>
	private Transform FindClosestEnemy()
	{
		
		float distanceToClosestEnemy = Mathf.Infinity;
		
		// look for all reticle state object 
		Enemies = FindObjectsOfType(typeof(ReticleState)) as ReticleState[];
		
		// missile pos
		Vector3 pos = m_Transform.position;
		
        // if no target look for target
		if(Target == null)
		{
			// is not locked
			isLocked = false;
			// A fresh search always restarts the lock sequence from screen centre.
			isLocking = false;
			LockedPos = WindowsCenter;
			TargetReticleState = null;
			
			foreach(ReticleState reticeState in Enemies)
			{
				
				Vector3 Targetpos = reticeState.transform.position;

				//don't pass your own bullalets
				if(reticeState.gameObject.layer!=gameObject.layer)
				if(!isOutOfWindow(Targetpos))
				{
					Vector3 diff = Targetpos - pos;
					float currentDistanceToEnemy = diff.sqrMagnitude;
					if (currentDistanceToEnemy < distanceToClosestEnemy)
					{
						m_Target = reticeState.transform;
						TargetReticleState = m_Target.GetComponent<ReticleState>();
						if(!TargetReticleState)
							return null;
						Debug.Log(reticeState.tag + " " + gameObject.tag );
						distanceToClosestEnemy = currentDistanceToEnemy;
					}
				}
			}
		} else // if has target check if close enough or in the face
		{
			
			if(isOutOfWindow(Target.position))
			{
				
				if(!TargetReticleState)
					return null;
				TargetReticleState.SetState(0);
				m_Target = null; 
				if (EnemyCamera && EnemyCamera.activeSelf) {
					EnemyCamera.SendMessage("ResetTarget");
				}

			}
			
		}
		
		return m_Target;
	}
	
	// Check for locked target
	public Transform GetTargetLocked()
	{
		// if no target
		if(!m_Target)
			return null;
		
		// if locked return target
		if(TargetReticleState.GetState() == 2 && isLocked)
		{
			// Reached only when the target reports state 2 and this system itself locked; prelock
			// yields null so shooting stays blocked.
			Debug.Log(Target.name + TargetReticleState.GetState() + isLocked);
			return Target;
		}

		// if in prelock return null - cause we cannot allow shooting 
		
		
		return null;
	}
	
	// Check if target is out of the lock window
	private bool isOutOfWindow(Vector3 target)
	{
		bool isOutOfWindow = false;
		
		
		// Viewport x and y run 0–1 across the view, the same units as the limits: min (0.2,0.2)
		// and max (0.8,0.8) keep the central 60%. Negative z is behind the camera.
		Vector3 screenPoint = MainCamera.WorldToViewportPoint(target);
		
		
		if(screenPoint.x < LockedWindowMinLimit.x)
		{
			isOutOfWindow = true;
			
		}
		
		if(screenPoint.x > LockedWindowMaxLimit.x)
		{
			isOutOfWindow = true;
			
		}
		
		if(screenPoint.y > LockedWindowMaxLimit.y)
		{
			isOutOfWindow = true;
		}
		
		if(screenPoint.y < LockedWindowMinLimit.y)
		{
			isOutOfWindow = true;
			
			
		}
		
		if (screenPoint.z < 0)
		{
			isOutOfWindow = true;
		}
		
		
		
		isOutOfWindowbool = isOutOfWindow;
		
		
		return isOutOfWindow;
		
	}

	
	void OnGUI () {
		
		// Only the owning client draws.
		if (isMasterClient) {
			DrawReticles();
		}
	}
	
}
