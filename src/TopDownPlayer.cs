/*
 * Moves a CharacterController along its own facing and turns it about the vertical axis.
 */
using UnityEngine;

public class TopDownPlayer : MonoBehaviour {

    CharacterController m_body;

	public float moveSpeed= 10f;
    public float rotationSpeed = 10;
	void Start () {
        m_body = this.gameObject.GetComponent<CharacterController>();
	}

    public void move(float v, float h)
    {

        Vector3 current = new Vector3(0, 0, v);
        
        // Normalizing keeps only the sign of v, so v of 0.3 or 1 both move moveSpeed per second,
        // and 0 moves nothing. Turning is h * rotationSpeed degrees per call, not per second.
        current = current.normalized * moveSpeed * Time.deltaTime;

        m_body.Move(transform.rotation * current);



        // rotation
        {
            Vector3 euler = transform.localEulerAngles;

            euler.y += h * rotationSpeed;
            transform.localEulerAngles = euler;
        }




    }
}
