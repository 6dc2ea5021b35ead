/*
 * Turns player input into driving commands for a KartController each frame, along with fire, boost
 * and jump requests. Keyboard axes are read only for player index 0, and Rewired gamepad actions
 * are read for whichever player setPlayerIndex assigned. A gamepad value is used only when the
 * keyboard gave zero or false. On the locally owned PhotonView it also spins a nearly stopped kart
 * on the spot, rights an overturned kart, sets engine pitch from speed, and widens the follow
 * camera with motion blur once speed reaches FlyingSpeed. Start caches the components that Update
 * and the Check methods rely on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public class ExamplePlayerController : MonoBehaviour
{

	private KartController m_kart;
	/// <summary>
	/// When false, Update reads no input, so thrust and steering keep whatever values they last
	/// held and are still passed to the kart.
	/// </summary>
	public bool controllable = false;
	/// <summary>
	/// Thrust and steering end up between -1 and 1 from either input source, and are copied into
	/// the kart every frame.
	/// </summary>
	public float thrust = 0f;
	public float steering = 0f;
    public GameObject mainInputField;

    public float AirControlVel = 10f;
    /// <summary>
    /// This is the speed threshold used by isFlying. At or above it the camera target distance
    /// doubles and motion blur is turned on.
    /// </summary>
    public float FlyingSpeed = 60f;
    public float Maxheight = 30;
    public float FakeGravity = -9.81f;

    /// <summary>
    /// Holds the rigidbody drag captured in Start, which CheckJumpAirControl restores.
    /// </summary>
    private float InitialDrag;

    public GameObject Wings;
    public GameObject BoostEffect;
    /// <summary>
    /// Below this altitude while grounded, flight is armed. Above it while fast and armed, the
    /// wings open. Dropping below it while the wings are open closes them.
    /// </summary>
    public float HeighToFly;
    public AudioClip jumpAC;

    /// <summary>
    /// Tracks whether the wings are open, so the open and close animations each play once per
    /// flight.
    /// </summary>
    private bool isWings = false;
    private FlightArcadeControl FlyController;
    /// <summary>
    /// Set in Update when flight is armed and cleared by CheckFly when the wings open, so arming
    /// happens once per landing.
    /// </summary>
    private bool m_canFly = false;
    public bool isInLoop = false;

    public float topSpeed = 100f;
    float currentSpeed = 0f;
    float pitch = 0f;

    public float carIdleSpeed = 1f;
    public float carIdleRotateSpeed = 100f;

    public float EngineSoundPitch;
    public AudioSource m_EngineSound;


    private SmoothFollow CameraScript;
    private MotionBlur mb;

    private Rigidbody m_Body;
    private Transform my_Transform;
    private AudioSource engine_Sound;

    private PhotonView m_view;
    private PlayerHealth m_health;

    private Player m_player;
    /// <summary>
    /// Only index 0 also reads the keyboard axes and buttons.
    /// </summary>
    private int m_playerIndex = 0;
    private Rewired.Player m_rewiredPlayer;

    /// <summary>
    /// Scales the gamepad drive axis so partial stick travel reaches full thrust. For example, 0.2
    /// becomes 0.6, and 0.5 becomes 1.5, which is clamped to 1.
    /// </summary>
    float gamePadRotationScalar = 3f;

    /// <summary>
    /// Stores the camera's starting distance as the base that CheckCamera eases around. It hands
    /// the camera's shake component to PlayerHealth and keeps motion blur off until flying.
    /// </summary>
    public void setSmoothCamera(SmoothFollow follow)
    {
        CameraScript = follow;
        if (CameraScript)
        {
            m_CameraVal = CameraScript.getDistance();
        }
        PlayerHealth health = this.gameObject.GetComponent<PlayerHealth>();
        if (follow)
        {
            Thinksquirrel.CShake.CameraShake shake = follow.gameObject.GetComponent<Thinksquirrel.CShake.CameraShake>();
            if (health)
            {
                health.setCameraShake(shake);
            }
        }

        mb = CameraScript.GetComponent<MotionBlur>();
        if (mb)
        {
            mb.enabled = false;
        }
      
    }

	void Start()
	{   
		m_kart = GetComponent<KartController>();
		m_view = GetComponent<PhotonView>();
        m_health = this.gameObject.GetComponent<PlayerHealth>();
        m_player = this.gameObject.GetComponent<Player>();
        // The chat object is found by name. If it is absent, Update treats input as always
        // available.
        mainInputField = GameObject.Find("Chat");

        // Drag is read here, before any later change, so CheckJumpAirControl can restore it.
        InitialDrag = GetComponent<Rigidbody>().drag;
        FlyController = GetComponent<FlightArcadeControl>();

        //facilities
        m_Body = GetComponent<Rigidbody>();
        my_Transform = transform;
        engine_Sound = my_Transform.GetComponent<AudioSource>();

    }

    public void setPlayerIndex(int playerIndex)
    {
        int numHumanPlayers = 1;
        if (PhotonNetwork.offlineMode == true)
        {
            numHumanPlayers  = (int)PhotonNetwork.player.customProperties["humanPlayers"];
        }
        // Binds the Rewired player whose actions Update reads when the keyboard gives nothing.
        m_rewiredPlayer = Rewired.ReInput.players.GetPlayer(playerIndex);
        m_playerIndex = playerIndex;
    }

    public bool ffakeGravity = false;
    public float gravitySmash = 10000;

    float m_flyTime = 0;

    //update input and engine sound
    void Update()
    {

        // Input is skipped while the chat field has focus, so typing does not drive or fire, and
        // held thrust and steering are dropped. A missing chat object leaves input always on.
        if (mainInputField && !mainInputField.GetComponent<InputField>().isFocused || mainInputField == null)
        {
            if (controllable)
            {
                // Resetting first means a released key yields zero, which then lets the gamepad
                // value through.
                thrust = 0f;
                if (m_playerIndex == 0)
                {
                    thrust = Input.GetAxis("VerticalPlayer");
                }
                if (thrust == 0f && m_rewiredPlayer != null)
                {
                    float val = m_rewiredPlayer.GetAxis("DriveCar");

                    float padThrust = val * gamePadRotationScalar;
                    // This is the dead zone: a magnitude under 0.1 gives zero. Otherwise the value
                    // is scaled and clamped, so 0.25 gives 0.75 and 0.4 gives 1.
                    if (Mathf.Abs(val) < 0.1f)
                    {
                        padThrust = 0f;
                    }
                    else
                    {
                        padThrust = Mathf.Clamp(padThrust, -1, 1);
                    }


                    thrust = padThrust;
                }
                steering = 0f;
                if (m_playerIndex == 0)
                {
                    steering = Input.GetAxis("HorizontalPlayer");
                }
                if (steering == 0f && m_rewiredPlayer != null)
                {
                    float padHoriz = m_rewiredPlayer.GetAxis("TurnCar");
                    // Steering gets no dead zone or scaling, only a clamp.
                    padHoriz = Mathf.Clamp(padHoriz, -1, 1);
                    steering = padHoriz;
                }
                bool fireAltWeapon = false;


                if (m_playerIndex == 0)
                {
                    // A keyboard fire axis counts only when fully pressed at exactly 1.0.
                    fireAltWeapon = (Input.GetAxis("AltFirePlayer") == 1.0f);
                }
                if (fireAltWeapon == false && m_rewiredPlayer != null)
                {
                    fireAltWeapon = m_rewiredPlayer.GetButton("AltFire");
                }
                // Neither weapon fires while the player holds a flag (getFlag returns non-null).
                if (fireAltWeapon && m_player.getFlag() == null)
                {
                    m_player.fire(true, true);
                }


                bool fireWeapon = false;
                if (m_playerIndex == 0)
                {
                    fireWeapon = (Input.GetAxis("FirePlayer") == 1.0f);
                }
                if (fireWeapon == false && m_rewiredPlayer != null)
                {
                    fireWeapon = m_rewiredPlayer.GetButton("FireGun");
                }
                if (fireWeapon && m_player.getFlag() == null)
                {
                    m_player.fire(false, true);
                }

                if (m_kart)
                {


                    bool boost = false;
                    bool jump = false;

                    if (m_playerIndex == 0)
                    {
                        // GetButtonDown is true only on the frame of the press, so holding the
                        // button does not boost or jump again.
                        boost = Input.GetButtonDown("BoostPlayer");
                    }
                    if (boost == false && m_rewiredPlayer !=null)
                    {
                        boost = m_rewiredPlayer.GetButtonDown("Boost");
                    }
                    // Boost needs a full meter (scalar of at least 1). It then consumes the meter
                    // and shows the boost effect for two seconds.
                    if (boost && m_health && m_health.getBoostScalar() >= 1f)
                    {
                        m_kart.SpeedBoost();
                        m_health.useBoost();
                        StartCoroutine(turnOnBoost());
                    }

                    if (m_playerIndex == 0)
                    {
                        jump = Input.GetButtonDown("JumpPlayer");
                    }
                    if (jump == false && m_rewiredPlayer != null)
                    {
                        jump = m_rewiredPlayer.GetButtonDown("Jump");
                    }
                    // Jumping is allowed only while grounded. It plays jumpAC and passes jumpPower
                    // to the kart.
                    if (jump && m_kart.IsGrounded)
                    {
                        this.gameObject.GetComponent<AudioSource>().PlayOneShot(jumpAC);
                        m_kart.Jump(jumpPower);
                    }
                }
            }
        }
        else
        {
            thrust = 0f;
            steering = 0f;
        }


        // StopCar zeroes thrust regardless of chat focus or controllable, and does so before
        // thrust reaches the kart.
        if (m_rewiredPlayer != null)
        {
            if (m_rewiredPlayer.GetButton("StopCar"))
            {
                thrust = 0;
            }
        }


        if (m_view && m_view.isMine)
        {
            //turning on the spot
            if (m_kart && m_Body && m_kart.IsGrounded && m_Body.velocity.magnitude < carIdleSpeed && thrust == 0)
            {
                if (controllable)
                {
                    transform.rotation *= Quaternion.AngleAxis(steering * carIdleRotateSpeed * Time.deltaTime, Vector3.up);
                }
            }
            else if (m_Body)
            {
                m_Body.isKinematic = false;
            }

        }

        // Steering and thrust are forwarded for every instance, owned or not.
        if (m_kart)
        {
            m_kart.Steering = steering;
            m_kart.Thrust = thrust;
        }

        
        // Arms flight once the flight controller is off and the kart is grounded below HeighToFly.
        // The LandExplosion spawns once, because m_canFly then blocks this branch.
        if (FlyController && !FlyController.isControllerEnabled && m_kart && m_kart.IsGrounded && !m_canFly)
        {
            if (my_Transform.position.y < HeighToFly)
            {
                Instantiate(Resources.Load("LandExplosion"), my_Transform.position, Quaternion.identity);
                m_canFly = true;
            }
        }

        if (m_view && m_view.isMine)
        {
            CheckCarIsOverturned();

            EngineSound();
            CheckCamera();
        }
        

    }

    public float jumpPower = 50;
    public float fakeGravity = 100;

    public IEnumerator turnOnBoost()
    {
        BoostEffect.SetActive(true);
        yield return new WaitForSeconds(2f);
        BoostEffect.SetActive(false);

    }

    float m_CameraVal = 1f;
    float CameraVal = 1f;

    /// <summary>
    /// Applies the current distance first, then eases it toward the target at deltaTime per frame.
    /// With deltaTime 0.02 that closes 2% of the gap each frame, and the target while flying is
    /// twice the base.
    /// </summary>
    void CheckCamera()
    {
        if (m_view && m_view.isMine)
        {
            if (CameraScript != null)
            {
                CameraScript.distance = CameraVal;
            }
            if (isFlying())
            {
                CameraVal = Mathf.Lerp(CameraVal, m_CameraVal * 2f, 1 * Time.deltaTime);

                if (mb)
                {
                    mb.enabled = true;
                }
            }
            else
            {
                CameraVal = Mathf.Lerp(CameraVal, m_CameraVal, 1 * Time.deltaTime);
                if (mb)
                {
                    mb.enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Acts only while the wings are open. It levels the kart over two seconds while keeping its
    /// yaw, plays Close_Wings, and turns off the flight controller and boost effect. The callers
    /// re-enable the kart.
    /// </summary>
    public void closeWings()
    {
        if (Wings != null && isWings)
        {
            Debug.Log("CLOSE WINGS");
            iTween.RotateTo(gameObject, new Vector3(0, transform.rotation.eulerAngles.y, 0), 2);
            Wings.GetComponent<Animation>().Play("Close_Wings");
            isWings = false;
            if (FlyController != null)
            {
                FlyController.isControllerEnabled = false;
            }
            if (BoostEffect)
            {
                BoostEffect.SetActive(false);
            }

        }
    }

    /// <summary>
    /// Restores the starting drag and raises ffakeGravity while airborne below flying speed. It
    /// never clears the flag.
    /// </summary>
    void CheckJumpAirControl()
    {
        if (m_kart && m_Body)
        {
            m_Body.drag = InitialDrag;
            if (!m_kart.IsGrounded && !isFlying())
            {
                ffakeGravity = true;
            }
        }

    }

    /// <summary>
    /// Rotating to Vector3.zero over one second resets yaw as well as roll and pitch.
    /// </summary>
    void CheckCarIsOverturned()
    {
        if (m_kart.IsOverturned && !m_kart.IsOffRoad && m_kart.IsGrounded)
        {
            iTween.RotateTo(gameObject, Vector3.zero, 1);
            Debug.Log("car overturned");
        }
    }

    /// <summary>
    /// Opens the wings when the kart is fast, above HeighToFly and armed. It then disarms flight,
    /// starts the flyTime countdown and hands control to FlightArcadeControl by disabling the kart.
    /// </summary>
    void CheckFly()
    {
        if (isFlying())
        {
            if (my_Transform.position.y > HeighToFly && m_canFly == true)
            {
                
                if (Wings != null && !isWings)
                {
                    Wings.GetComponent<Animation>().Play("Open_Wings");
                    isWings = true;

                    m_canFly = false;
                    m_flyTime = flyTime;
                    

                    if (FlyController != null)
                    {
                        FlyController.Fly();
                        m_kart.enabled = false;
                        if (BoostEffect)
                        {
                            BoostEffect.SetActive(true);
                        }
                    }
                }

            }
        }

        // The countdown runs on every call, but it is reset to flyTime when the wings open.
        // Running out of time or dropping below HeighToFly closes the wings and re-enables the
        // kart.
        m_flyTime -= Time.deltaTime;
        if (isWings)
        {
            if (m_flyTime < 0 || my_Transform.position.y < HeighToFly)
            {
                Debug.Log("CloseWings FLYTIME");
                closeWings();
                m_kart.enabled = true;
            }
        }

    }

    /// <summary>
    /// closeWings does nothing when the wings are already closed, but the kart is re-enabled either
    /// way once Maxheight is reached.
    /// </summary>
    void CheckHeight()
    {
        if (my_Transform.position.y >= Maxheight)
        {
            Debug.Log("CloseWings FLYTIME");
            closeWings();
            m_kart.enabled = true;
        }
    }

    public float flyTime = 3;

    bool CheckLoop()
    {
        return false;
    }

    /// <summary>
    /// The test is speed only, with no check of altitude or whether the kart is grounded.
    /// </summary>
    bool isFlying()
    {
        float velact = m_Body.velocity.magnitude;
        if (velact >= FlyingSpeed)
        {
            return true;
        }
        else
        return false;
    }

    /// <summary>
    /// Adds an acceleration of dir scaled by FakeGravity, ignoring mass. With the default -9.81 and
    /// dir of (0,1,0), it pushes down at 9.81.
    /// </summary>
    void AddFakeGravity(Vector3 dir)
    {
        m_Body.AddForce(new Vector3(dir.x * FakeGravity, dir.y * FakeGravity, dir.z * FakeGravity), ForceMode.Acceleration);
    }

    void EngineSound()
    {
        currentSpeed = m_Body.velocity.magnitude;
        // Pitch is the base plus 1% of speed. For example, a base of 1 at 30 gives 1.3.
        engine_Sound.pitch = EngineSoundPitch + currentSpeed * 0.01f;
    }


}
