/*
 * Synchronises a kart over Photon: the owning client streams its controller's thrust and steering,
 * then position, rotation and velocity, and other clients make the body kinematic and ease it
 * toward a position extrapolated from the last received state.
 */
using UnityEngine;

public class NetworkKart : Photon.MonoBehaviour
{
    ExamplePlayerController m_controller;
    Rigidbody rb;
    Vector3 correctPlayerPos;
    Quaternion correctPlayerRot;
    Vector3 currentVelocity;
    private float updateTime;
    private Transform my_Transform;
    void Awake()
    {
        m_controller = GetComponent<ExamplePlayerController>();
        rb = GetComponent<Rigidbody>();
        if (!photonView.isMine)
        {
            // Remote copies are moved only by the transform lerps in FixedUpdate, so physics must
            // not push them.
            rb.isKinematic = true;
        }

        my_Transform = transform;

    }
    public void FixedUpdate()
    {
        if (!photonView.isMine)
        {
            // Extrapolates by velocity times seconds since the snapshot arrived; 10 units/s after
            // 0.1 s adds 1 unit.
            Vector3 predictedpos = correctPlayerPos + (currentVelocity * (Time.time - updateTime));
            my_Transform.position = Vector3.Lerp(my_Transform.position, predictedpos, Time.deltaTime * 4f);
            my_Transform.rotation = Quaternion.Lerp(my_Transform.rotation, correctPlayerRot, Time.deltaTime * 4f);
        }
    }

    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            if (m_controller)
            {
                stream.SendNext(m_controller.thrust);
                stream.SendNext(m_controller.steering);
            }
            
            stream.SendNext(transform.position);
            stream.SendNext(transform.rotation);
            stream.SendNext(rb.velocity);
        }
        else
        {
            // Values are read in the same order they were sent.
            if (m_controller)
            {
                m_controller.thrust = (float)stream.ReceiveNext();
                m_controller.steering = (float)stream.ReceiveNext();
            }

            correctPlayerPos = (Vector3)stream.ReceiveNext();
            correctPlayerRot = (Quaternion)stream.ReceiveNext();
            currentVelocity = (Vector3)stream.ReceiveNext();
            updateTime = Time.time;
        }
    }
}
