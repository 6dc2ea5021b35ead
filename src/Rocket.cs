/*
 * Projectile that flies straight after fire sets its velocity, or steers toward a target when
 * homing is enabled. A trigger contact that passes the name and tag filters marks the rocket for
 * removal and, unless it is a dummy, damages the PlayerHealth it hit. The next FixedUpdate then
 * spawns the Effect prefab and destroys the rocket. The rocket is also marked once its 20-second
 * lifetime runs out. An optional ground check pushes it upward with a force equal to its weight.
 */
using UnityEngine;

public class Rocket : MonoBehaviour {

    public float moveSpeed = 40.0f;
    public float damage = 10.0f;
    private float m_ttl = 20.0f;
    private Rigidbody m_body;
    /// <summary>
    /// Dummy rockets still explode on contact but deal no damage.
    /// </summary>
    public bool isDummyRocket = true;
    public string Effect = "Explosion";

    private Vector3 correctPlayerPos;
    private Quaternion correctPlayerRot;
    private Vector3 currentVelocity;
    private float updateTime;
    private bool m_destroy = false;
    private PhotonPlayer m_owner;
    public bool isOwnedByBot;

    void Start() {
        m_body = gameObject.GetComponent<Rigidbody>();
        m_Transform = transform;
    }

    /// <summary>
    /// LookAt aligns forward with dir, and speed comes only from moveSpeed: dir (0,0,5) gives a
    /// velocity of (0,0,40).
    /// </summary>
    public void fire(Vector3 dir, float _updateTime, PhotonPlayer player) {
        m_body = gameObject.GetComponent<Rigidbody>();
        m_owner = player;
        if (m_body) {
            transform.LookAt(transform.position + dir);
            m_body.velocity = (dir.normalized * moveSpeed);
        }
    }
    public Transform m_Target;
    private Transform m_Transform;

    public float LostDistance = 30f;

    public bool isHSRocket = false;

    public float VelMultiplier = 2f;
    public float VelMultiplierTime = 0.5f;
    float dVel;
    float SmoothRotatioSlerp;

    public float RotationLerp=10f;

    public string ownerName;

    public bool CheckAltitude = false;
    public float RaycastDistance = 5.0f;
    public float AltitudeForce = 10.0f;
    public float MaxAltitude = 5.0f;

    public void SetTarget(Transform _target) {
        m_Target = _target;
    }

    public void OnTriggerEnter(Collider col) {
        // Pickups, shells, weapons and objects tagged NoCheck are passed through without
        // exploding.
        if (col && !col.name.Contains("Pickup") && !col.CompareTag("NoCheck") && !col.name.Contains("Shell") && !col.name.Contains("Weapon")) {
            if (!isDummyRocket) {
                damagePlayer(col);
            }
            m_destroy = true;
        }
    }

    private void damagePlayer(Collider col) {
        PlayerHealth health = col.GetComponentInParent<PlayerHealth>();
        if (health) {
            // The rocket's own layer is passed as the killer layer. The rocket must share its
            // owner's layer, or getPlayerByLayer will not credit the kill.
            health.damage(this.damage, this.ownerName, this.gameObject.layer, isOwnedByBot);
        }
    }
    public void FixedUpdate() {

        m_ttl -= Time.deltaTime;

        // Removal is deferred to the physics step after contact, and the effect is spawned at the
        // rocket's position at that time.
        if (m_destroy) {
                Instantiate(Resources.Load(Effect), this.transform.position, Quaternion.identity);
            Destroy(gameObject);
            enabled = false;
        }
        // Expiry only sets the flag, so the rocket survives one more FixedUpdate before it is
        // destroyed.
        if (m_ttl < 0.0f) {
            m_destroy = true;
        }
        // Aims one unit above the target. The turn rate eases toward RotationLerp over
        // VelMultiplierTime, and the velocity is reset along the new forward every step.
        if (isHSRocket && m_Target != null) {
            Vector3 _direction = (m_Target.position + Vector3.up) - m_Transform.position;
            Quaternion _lookRotation = Quaternion.LookRotation(_direction);
            SmoothRotatioSlerp = Mathf.SmoothDamp(SmoothRotatioSlerp,RotationLerp,ref dVel,VelMultiplierTime);
            m_Transform.rotation = Quaternion.Slerp(m_Transform.rotation, _lookRotation,SmoothRotatioSlerp * Time.deltaTime);

            Vector3 velocity = m_Transform.forward * moveSpeed;
            m_body.velocity = velocity;
            // Once within LostDistance, the target is dropped and the rocket keeps its last
            // heading.
            if (Vector3.Distance(transform.position, m_Target.position) < LostDistance) {
                m_Target = null;
            }

        }
        
        // gravity.y is negative, so -weight points up and cancels gravity. For example, mass 1
        // with gravity -9.81 gives 9.81 upward while ground is within RaycastDistance.
        if (CheckAltitude)
        {
            RaycastHit hit;
				bool groundHit=Physics.Raycast(m_Transform.position, -Vector3.up, out hit, RaycastDistance);

				if (groundHit){
					float weight = m_body.mass * Physics.gravity.y;
					m_body.AddForce (new Vector3(0f, -weight , 0f), ForceMode.Force);	

				}
        }
    }

}
