/*
 * Drives a bot on a NavMeshAgent: on the master client a repeating update picks a target by game
 * mode, sets the agent's stopping distance and destination, and fires, boosts or jumps depending
 * on distance. Targets come from scene-wide scans that take the nearest ring, flag, enemy player
 * or reachable active power weapon. In the default mode a two-value state switches between seeking
 * a weapon and attacking once one is held. setAIDifficulty sets the agent's speed and
 * acceleration, which boosts later scale and restore; boosts play on every client through an RPC.
 */
using UnityEngine;
using System.Collections;

public class ExampleAIController : MonoBehaviour {

    public Transform targetObject;
    public float attackRadius = 100.0f;
    public float attackStopDistance = 15.0f;
    public float baseAcceleration = 15.0f;
    public float extraAcceleration = 5.0f;
    public float baseMovementSpeed = 15.0f;
    public float extraSpeed = 5.0f;
    public float aiUpdateTime = 0.1f;
    public float boostDistance = 30.0f;
    public float boostScalar = 1.5f;
    public float reactTime = 3.0f;
    public float attackTime = 30.0f;
    public float jumpRadius = 3.0f;
    public float nextJumpTime = 2.0f;
    public float flagDistance = 1.0f;
    public float rotationSpeed = 10.0f;
    private PhotonView m_view;
    public int m_aiDifficulty;
    private Player m_player;
    /// <summary>
    /// Phase of the default attack brain; set by pickTarget and handleGetWeapon and read by
    /// useAttackBrain.
    /// </summary>
    public State state;
    private NavMeshAgent agent;
    public PUNRaceManager m_raceManager;
    private PlayerHealth m_playerHealth;
    /// <summary>
    /// Baseline values from setAIDifficulty; simulateBoost scales them and then puts them back.
    /// </summary>
    private float m_agentAcceleration;
    private float m_agentSpeed;

    /// <summary>
    /// True from the start of a flag jump until nextJumpTime after it lands, so CustomUpdate starts
    /// at most one jump at a time.
    /// </summary>
    private bool m_jump = false;

    public GameObject boostEffect;

    private float m_attackTime = 0.0f;
    
    //States
    public enum State { PICKUP_WEAPON=0, ATTACK_PLAYER};

	// Use this for initialization
	void Start () {
        m_raceManager = (PUNRaceManager)FindObjectOfType(typeof(PUNRaceManager));
        m_playerHealth = this.gameObject.GetComponent<PlayerHealth>();
        agent = this.gameObject.GetComponent<NavMeshAgent>();
        m_view = this.GetComponent<PhotonView>();
        m_player = this.GetComponent<Player>();

        // Runs CustomUpdate about every 0.075 seconds, roughly 13 times a second, rather than
        // every frame.
        InvokeRepeating("CustomUpdate", 0f, 0.075f);

	}

    public void setAIDifficulty(int aiDifficulty)
    {
        m_aiDifficulty = aiDifficulty;

        // Looked up here as well so the call works even if it comes before Start.
        agent = this.gameObject.GetComponent<NavMeshAgent>();

        if (agent)
        {
            // Each difficulty level adds extraAcceleration and extraSpeed to the base values; with
            // defaults, difficulty 2 gives 15 + 2 × 5 = 25 for both.
            m_agentAcceleration = baseAcceleration + aiDifficulty * extraAcceleration;
            m_agentSpeed = baseMovementSpeed + aiDifficulty * extraSpeed;

            agent.acceleration = m_agentAcceleration;
            agent.speed = m_agentSpeed;
        }

        m_player = this.GetComponent<Player>();

        if (m_player)
        {
            // Difficulty 0 passes 2.0, 1 passes 1.5, 2 passes 1.0, and 4 passes 0.
            float newSpeed = 2.0f - (m_aiDifficulty * 0.5f);
            m_player.setBotAttackTimeScalar(newSpeed);
        }

    }

    private void handleGetWeapon()
    {
        state = State.PICKUP_WEAPON;
        // Only replaces a missing or inactive target, so a weapon already being chased is kept
        // until it goes missing or inactive.
        if (isTargetNullOrDisabled())
        {
            targetObject = getPowerWeapon();
        }
    }

    /// <summary>
    /// Unity's overloaded null check treats destroyed objects as null, so this covers unset,
    /// destroyed and deactivated targets.
    /// </summary>
    public bool isTargetNullOrDisabled()
    {
        //A disabled target counts as missing

        return targetObject == null || (targetObject != null && !targetObject.gameObject.activeInHierarchy);

    }

    public void pickTarget()
    {
        targetObject = getTarget();
        state = State.ATTACK_PLAYER;
    }

    /// <summary>
    /// Modes are tested in order, so Ringu, Flagger and GlassCannons take priority over the
    /// campaign check, which applies when SINGLE_PLAYER_CAMPAIGN is set and SCENARIO_INDEX is at
    /// most 1.
    /// </summary>
    public void think()
    {
        if (m_raceManager.mode == PUNRaceManager.GameMode.Ringu)
        {
            useRinguBrain();
        }
        else if (m_raceManager.mode == PUNRaceManager.GameMode.Flagger)
        {
            useFlaggerBrain();
        }
        else if( m_raceManager.mode == PUNRaceManager.GameMode.GlassCannons)
        {
            useGlassCannonBrain();
        }
        else if (PUNRaceManager.SINGLE_PLAYER_CAMPAIGN && PUNRaceManager.SCENARIO_INDEX <= 1)
        {
            useBrainDeadMagoo();
        }
        else
        {
            //Attack
            useAttackBrain();
        }
        
    }

    /// <summary>
    /// Returns false for the same three modes that think routes to their own brains; unlike think
    /// it ignores the campaign check.
    /// </summary>
    public bool getUseAttackBrain()
    {
        //For non-death match, you want the AI to still grab weapons.  Let's see which brains we should use....
        bool useAttackBrain = true;

        if(m_raceManager.mode == PUNRaceManager.GameMode.Ringu || m_raceManager.mode == PUNRaceManager.GameMode.Flagger || m_raceManager.mode == PUNRaceManager.GameMode.GlassCannons)
        {
            useAttackBrain = false;
        }
        return useAttackBrain;
    }

    public void useFlaggerBrain()
    {
        // With no flag in the scene the target stays unchanged. Without a flag, the bot chases an
        // enemy carrier when the flag is attached, otherwise the nearest flag; while carrying one
        // it heads for the nearest reachable weapon.
        Flag flag = (Flag)FindObjectOfType(typeof(Flag));

        if(flag)
        {
            if(m_player.getFlag() == null)
            {
                //Check if someone has a flag
                if(flag.isAtattchedToplayer())
                {
                    //Get that person
                    targetObject = targetPlayerWithFlag();
                }
                else //If not, get the flag/ search for weapons
                {
                    targetObject = checkForFlag();
                }
            }
            else
            {
                targetObject = getPowerWeapon();
            }
        }
    }

    public void useBrainDeadMagoo()
    {
        targetObject = getTarget();
    }

    public void useGlassCannonBrain()
    {
        targetObject = getTarget();
    }

    public void useRinguBrain()
    {
        targetObject = checkForRing();
    }

    /// <summary>
    /// Holding a power weapon, leaving PICKUP_WEAPON picks the nearest enemy and switches to
    /// ATTACK_PLAYER; in ATTACK_PLAYER the enemy is kept until missing, and if none can be found it
    /// falls back to seeking a weapon. Without one, a player target is dropped so handleGetWeapon
    /// searches for a fresh weapon.
    /// </summary>
    public void useAttackBrain()
    {
        //Attack behaviors.
        if (m_player.hasPowerWeapon())
        {
            //Pick the closest player to go after
            if (this.state == State.PICKUP_WEAPON)
            {
                pickTarget();
            }
            else if (this.state == State.ATTACK_PLAYER)
            {
                if (isTargetNullOrDisabled())
                {
                    pickTarget();
                }

                //IF we still have null, go after the power weapons
                if (isTargetNullOrDisabled())
                {
                    handleGetWeapon();
                }
            }
        }
        else
        {
            if (this.state == State.ATTACK_PLAYER)
            {
                targetObject = null;
            }

            handleGetWeapon();
        }

    }

	private void CustomUpdate () {
        //Skip once the game is over
        if (m_raceManager && m_raceManager.isGameOver())
            return;

        // Only the master client runs bot logic, and only after reactTime seconds since level
        // load, 3 by default.
        if (PhotonNetwork.isMasterClient)
        {
            //March towards our target.
            if(Time.timeSinceLevelLoad > reactTime)
            {
                this.think();
                if (targetObject) //Target
                {
					PlayerHealth targetPlayerHealth = targetObject.GetComponent<PlayerHealth>();
					// Players are approached to attackStopDistance; any other target, such as a
					// weapon, flag or ring, is walked onto with zero stopping distance.
					if (targetPlayerHealth) { //MOVE TO THE PLAYER
						agent.stoppingDistance = attackStopDistance;
					}
					else
					{
						agent.stoppingDistance = 0.0f;
					}

					// A stopped agent with non-zero stopping distance means the bot is standing
					// near a player, so it turns toward them here.
					if(agent.velocity == Vector3.zero && agent.stoppingDistance != 0.0f)
					{
						RotateTowards(targetObject);
					}

                    float targetDistance = (targetObject.transform.position - this.transform.position).magnitude;

                    Flag myFlag = m_player.getFlag();

                    // In Flagger mode, within flagDistance of the target with no flag held and no
                    // jump running, the bot jumps if the scene's flag is free.
                    if (m_raceManager.mode == PUNRaceManager.GameMode.Flagger && targetDistance < flagDistance && myFlag == null && !m_jump)
                    {
                        //Jump for the free flag
                        Flag flagObj = (Flag)FindObjectOfType(typeof(Flag));
                        if (flagObj && !flagObj.isAtattchedToplayer())
                        {
                            
                            m_jump = true;
                            StartCoroutine(simulateJump(targetObject));
                        }
                    }

					//Boost only if we are distant from target
                    if (m_playerHealth && m_playerHealth.getBoostScalar() >= 1.0f && targetDistance > boostDistance && m_aiDifficulty > 1)
					{
						m_view.RPC("simulateBoostRPC", PhotonTargets.All);
						m_playerHealth.useBoost();
					}

					//Set agent destination
					if (agent && agent.enabled && agent.isOnNavMesh)
					{
						agent.SetDestination(targetObject.transform.position);
					}

                    Debug.Log(targetDistance);

                    //Fire if we're close enough!!!
                    if(myFlag == null)
                    {

                        if (m_player && targetDistance < attackRadius && m_player.hasPowerWeapon())
                        {
                            //Fire out rockets
                            m_player.fire(true, false);
                        }
                        else if (m_player && !m_player.hasPowerWeapon() && targetDistance < attackRadius)
                        {
                            m_player.fire(false, false);
                        }
                        
                    }
                }
            }
        }

	}

    /// <summary>
    /// Disables the agent so iTween can move the transform: one second to a random point up to
    /// jumpRadius from the target at the target's height, then one second to the target's position
    /// at the bot's starting height; the agent is then re-enabled and m_jump clears after
    /// nextJumpTime more seconds.
    /// </summary>
    public IEnumerator simulateJump(Transform targetObject)
    {

        Vector3 orgPos = this.transform.position;
        Vector3 newPos = targetObject.position;
        newPos.y = this.transform.position.y;

        agent.enabled = false;

        Vector3 targetPos = targetObject.position + Random.onUnitSphere * jumpRadius;
        targetPos.y = targetObject.position.y;

        Debug.Log("simulateJUMP");


        iTween.MoveTo(this.gameObject, iTween.Hash(new object[]{
			"position", targetPos,
			"time", 1,
			"easetype", iTween.EaseType.linear
        }));

        yield return new WaitForSeconds(1.0f);
        
        iTween.MoveTo(this.gameObject, iTween.Hash(new object[]{
			"position", newPos,
			"time", 1,
			"easetype", iTween.EaseType.linear
        }));

        yield return new WaitForSeconds(1.0f);
        
        agent.enabled = true;
        targetObject = null;
        yield return new WaitForSeconds(nextJumpTime);
        m_jump = false;
    }

    /// <summary>
    /// Sent to all clients from the master's CustomUpdate; each client times its own copy of the
    /// boost.
    /// </summary>
    [PunRPC]
    public void simulateBoostRPC()
    {
        StartCoroutine(simulateBoost());
    }

    /// <summary>
    /// Multiplies acceleration by boostScalar and doubles speed for two seconds, then restores the
    /// setAIDifficulty values, so that call must come first for the agent to keep its tuned speed.
    /// </summary>
    public IEnumerator simulateBoost()
    {
        if(boostEffect)
        {
            boostEffect.SetActive(true);
        }

        //Super hacky
        agent.acceleration = m_agentAcceleration * boostScalar;
        agent.speed = m_agentSpeed * 2.0f;

        yield return new WaitForSeconds(2.0f);
        if (boostEffect)
        {
            boostEffect.SetActive(false);
        }
        agent.acceleration = m_agentAcceleration;
        agent.speed = m_agentSpeed;
    }

	/// <summary>
	/// Flattens the target to the bot's height so only yaw changes; each call turns Time.deltaTime
	/// × rotationSpeed of the remaining angle, e.g. 0.02 × 10 = 20%.
	/// </summary>
	private void RotateTowards(Transform target)
	{
        Vector3 targetPos = target.position;
        targetPos.y = this.transform.position.y;
		Vector3 direction = (targetPos - transform.position).normalized;
		Quaternion lookRotation = Quaternion.LookRotation(direction);
		transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, 
            Time.deltaTime * rotationSpeed);
	}

    /// <summary>
    /// Linear scan for the nearest Ringu; returns null when none exist.
    /// </summary>
    private Transform checkForRing()
    {
        Ringu[] rings = (Ringu[])FindObjectsOfType(typeof(Ringu));

        Transform nearest = null;
        float minDistance = float.PositiveInfinity;

        for (int i = 0; i < rings.Length; ++i)
        {
            float dist = (rings[i].transform.position - this.transform.position).magnitude;
            if (dist < minDistance)
            {
                nearest = rings[i].transform;
                minDistance = dist;
            }
        }
        return nearest;
    }

    /// <summary>
    /// Same nearest-object scan as checkForRing, over flags.
    /// </summary>
    private Transform checkForFlag()
    {
        Flag[] flags = (Flag[])FindObjectsOfType(typeof(Flag));

        Transform nearest = null;
        float minDistance = float.PositiveInfinity;

        for (int i = 0; i < flags.Length; ++i)
        {
            float dist = (flags[i].transform.position - this.transform.position).magnitude;
            if (dist < minDistance)
            {
                nearest = flags[i].transform;
                minDistance = dist;
            }
        }

        return nearest;
    }

    

    

    /// <summary>
    /// Returns a player on another layer who holds a flag; if several do, the last in the scan wins
    /// regardless of distance.
    /// </summary>
    private Transform targetPlayerWithFlag()
    {
        //Pick an enemy carrying a flag
        Player[] players = (Player[])FindObjectsOfType(typeof(Player));

        Transform carrier = null;
        float minDistance = float.PositiveInfinity;

        for (int i = 0; i < players.Length; ++i)
        {
            float dist = (players[i].transform.position - this.transform.position).magnitude;
            //Not on my team...
            if (players[i].getFlag() != null && this.gameObject.layer != players[i].transform.gameObject.layer)
            {
                carrier = players[i].transform;
                minDistance = dist;
            }
        }

        return carrier;
    }

    /// <summary>
    /// Teams are told apart by GameObject layer. An enemy carrier is always taken and sets
    /// minDistance to 0, so no later non-carrier can replace it, though a later carrier can;
    /// otherwise the nearest enemy wins. E.g. enemies at 10 without a flag then 20 with one yields
    /// the carrier.
    /// </summary>
    private Transform getTarget()
    {
        //Pick the closest target that is not in my layer mask
        Player[] players = (Player[])FindObjectsOfType(typeof(Player));

        Transform target = null;
        float minDistance = float.PositiveInfinity;

        for(int i=0; i < players.Length; ++i)
        {
            float dist = (players[i].transform.position - this.transform.position).magnitude;
            //Not on my team...
            if ((dist < minDistance && this.gameObject.layer != players[i].transform.gameObject.layer) 
                || (players[i].getFlag() != null && this.gameObject.layer != players[i].transform.gameObject.layer))
            {
                target = players[i].transform;
                minDistance = players[i].getFlag() != null ? 0f : dist;
            }
        }

        return target;
    }

    /// <summary>
    /// Only active weapons with a complete NavMesh path count, ranked by straight-line distance; a
    /// path is computed for every weapon, and with the agent off the NavMesh nothing is returned.
    /// </summary>
    private Transform getPowerWeapon()
    {
        //Pick the closest active weapon we can reach
        PowerWeaponItem[] weapons = (PowerWeaponItem[])FindObjectsOfType(typeof (PowerWeaponItem));

        Transform target = null;
        float minDistance = float.PositiveInfinity;

        for (int i = 0; i < weapons.Length; ++i)
        {
            float dist = (weapons[i].transform.position - this.transform.position).magnitude;

			NavMeshPath path = new NavMeshPath();
			if (agent && agent.isOnNavMesh)
			{
				agent.CalculatePath(weapons[i].transform.position, path);

				if (dist < minDistance && weapons[i].gameObject.activeInHierarchy
				    && path.status == NavMeshPathStatus.PathComplete)
				{
					target = weapons[i].transform;
					minDistance = dist;
				}
			}
        }

        return target;
    }
}
