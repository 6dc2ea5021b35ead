/*
 * Each physics step turns input into pitch, roll and yaw, rotates the object within pitch and roll
 * limits, and yaws it toward its bank. It then sets the Rigidbody velocity along the forward axis
 * from a throttle that drains over time. Start caches the Rigidbody, the transform and the
 * starting throttle, and Fly later restores that throttle. Nothing carries over between steps
 * except the transform, the throttle and the last pitch and roll.
 */
using UnityEngine;

/// <summary>
/// Airplane controls and physical model
/// </summary>
public class FlightArcadeControl : MonoBehaviour
{
    public bool Stoplane = false;
    public Transform ElevTransform;
    public Transform AilTransformLeft;
    public Transform AilTransformRight;
    public Transform TimTransform;
    private Vector3 AilLeftInitialPos = Vector3.zero;
    private Vector3 AilRightInitialPos = Vector3.zero;
    private Vector3 ElevInitialPos = Vector3.zero;
    private Vector3 TimInitialPos = Vector3.zero;
    public bool KeyboarControl = false;
    public float LowPassFilterFactor = 0.04f;
    private float yaw = 0f;
    private float roll = 0f;
    private float pitch = 0f;
    public float throttle = 100f;
    public bool isControllerEnabled = true;
    public float LimitRoll = 70f;
    public float LimitPitch = 60f;
    public int sensTimonE = 5;
    public int sensTimonW = -5;
    public float sensElev = -5.3f;
    public float sensAler = 0.3f;
    private float Altitude = 0f;
    public float TimeToFly = 3f;
    public float MaxSpeed = 100f;
    private float vel = 0.0f;
    private float RotaionZValue;
    private float RotaionXValue;
    private float InitialThrottle = 0;
    private Rigidbody m_body;
    private Transform my_Transform;
    #region controller mecanism

    void Start()
    {
        if (AilTransformLeft) {
            AilLeftInitialPos = AilTransformLeft.localEulerAngles;
        }
        if (AilTransformRight) {
            AilRightInitialPos = AilTransformRight.localEulerAngles;
        }
        if (ElevTransform) {
            ElevInitialPos = ElevTransform.localEulerAngles;
        }
        if (TimTransform) {
            TimInitialPos = TimTransform.localEulerAngles;
        }

        // Kept so Fly can reset the throttle after it has drained to zero.
        InitialThrottle = throttle;
        m_body = GetComponent<Rigidbody>();
        my_Transform = transform;
    }
    /// <summary>
    ///Set all this Conditirios in Fixed uptade to ensure physics calculation are framrate-independent
    /// </summary>
    void FixedUpdate()
    {
        if (!isControllerEnabled) {
            return;
        }

        Altitude = my_Transform.position.y;

        Vector3 lowPassFilter = Vector3.zero;

        if (isControllerEnabled) {
            if (KeyboarControl) {
                // Roll is scaled by 1000. With sensAler 0.3 and a full axis of 1, roll is 300, and
                // the later roll rate -(0.3 * 300) is -90 degrees per second.
                roll = sensAler * Input.GetAxis("Horizontal") * 1000f;
                pitch = sensElev * Input.GetAxis("Vertical") * 1f;
            }
            else {
                pitch = sensElev * lowPassFilter.y;
                roll = sensAler * lowPassFilter.x;
            }

            //CONTROL TIMON

            if (Input.GetKey("q")) {
                // The q turn uses world space, while the e turn uses the default local space, so
                // with a bank they turn around different axes. Either way the turn rate is the
                // sensitivity in degrees per second, such as -5 for q.
                my_Transform.Rotate(Vector3.up * Time.fixedDeltaTime * sensTimonW, Space.World);
                yaw = sensTimonW;
            }

            if (Input.GetKey("e")) {
                my_Transform.Rotate(Vector3.up * Time.fixedDeltaTime * sensTimonE);
                yaw = sensTimonE;
            }
        }
        //MOVIMIENTO PARTES AVION


        float auxElevTranform = pitch * -15f;
        float auxAilTranform = roll * 10f;
        float auxTimTransform = yaw * 2f;

        // Yaw is cleared every step, so it only reflects a key held during this step.
        yaw = 0;

        // localEulerAngles returns 0 to 360, so the next steps move the values to a signed range
        // before they are compared with the limits.
        RotaionZValue = my_Transform.localEulerAngles.z;
        RotaionXValue = my_Transform.localEulerAngles.x;


        // A bank of 350 becomes -10, so the roll limits and the bank-driven yaw see small negative
        // angles.
        if (RotaionZValue > 180) {
            RotaionZValue = RotaionZValue - 360;
        }
        if (RotaionZValue < -180) {
            RotaionZValue = RotaionZValue + 180;
        }

        // A pitch of 300 becomes -60. Values up to 90 stay positive, so nose-down and nose-up
        // compare correctly against LimitPitch.
        if (RotaionXValue > 90) {
            RotaionXValue = RotaionXValue - 360;
        }

        // Pitch is sensElev times the axis, so pitch * sensElev equals sensElev squared times the
        // axis, and its sign follows the axis. With -5.3 and an axis of 1, the rate is 28.09
        // degrees per second, applied only while X is below LimitPitch.
        if ((RotaionXValue > -LimitPitch) && (pitch * sensElev < 0f)) {
            my_Transform.Rotate(Vector3.right * Time.fixedDeltaTime * (pitch * sensElev));
        }

        if ((RotaionXValue < LimitPitch) && (pitch * sensElev > 0f)) {
            my_Transform.Rotate(Vector3.right * Time.fixedDeltaTime * (pitch * sensElev));
        }

        // Each roll direction is applied only while the bank is still inside LimitRoll on that
        // side, so the plane stops banking at the limit instead of overshooting.
        if ((RotaionZValue < LimitRoll) && (roll < 0f)) {
            my_Transform.Rotate(Vector3.forward * Time.fixedDeltaTime * -(sensAler * roll));
        }
        if ((RotaionZValue > -LimitRoll) && (roll > 0f)) {
            my_Transform.Rotate(Vector3.forward * Time.fixedDeltaTime * -(sensAler * roll));
        }

        // The plane yaws around world up in proportion to its bank. A bank of 30 turns it at -30
        // degrees per second, which makes banking steer the plane.
        my_Transform.Rotate(Vector3.up * Time.fixedDeltaTime * -RotaionZValue, Space.World);

        // Velocity is overwritten every step, so gravity and collisions do not build up speed
        // between steps.
        m_body.velocity = my_Transform.forward * throttle;

        // Inside FixedUpdate, Time.deltaTime returns the fixed step. With throttle 100 and
        // TimeToFly 3, the throttle reaches 0 after about 33 seconds.
        throttle = throttle - (TimeToFly * Time.deltaTime);
        if (throttle < 0) {
            throttle = 0;
        }
        // Caps the speed at MaxSpeed even when the throttle is set higher.
        m_body.velocity = Vector3.ClampMagnitude(m_body.velocity, MaxSpeed);
    }

    #endregion

    public void Fly()
    {
        isControllerEnabled = true;
        throttle = InitialThrottle;
    }
}
