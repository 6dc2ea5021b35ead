#region usings
using UnityEngine;
#endregion

public class CameraTransparentEffect : MonoBehaviour {
	
	public float Distance = 20;
	private RaycastHit oldHit = new RaycastHit();
	private Transform m_Transform;
	private Shader OldShader;
	
	#region Functions
	// Use this for initialization
	void Start () {
		m_Transform = this.transform;
	}
	// Update is called once per frame
	void Update () {
		
	}
	
	void FixedUpdate(){
		XRay();
	}
	
	/// <summary>
	/// Only the object hit within Distance fades to alpha 0.5; the previous hit is restored first,
	/// or when nothing is hit, so at most one stays faded.
	/// </summary>
	void XRay(){
		Vector3 forward = m_Transform.TransformDirection(Vector3.forward);
		RaycastHit hit; 
		if (Physics.Raycast(m_Transform.position, forward, out hit, Distance)) {
			if(oldHit.transform){
				// Every material on the renderer is changed.
				foreach(Material mat in oldHit.transform.gameObject.GetComponent<Renderer>().materials){	
					Color col = mat.color;
					col.a =1;
					mat.SetColor("_Color",col);
				}	
			}
			foreach(Material mat in hit.transform.gameObject.GetComponent<Renderer>().materials){
				Color col = mat.color;
				col.a =0.5f;
				mat.SetColor("_Color",col);
			}
			oldHit = hit;
		} else if(oldHit.transform){
			foreach(Material mat in oldHit.transform.gameObject.GetComponent<Renderer>().materials){
				Color col = mat.color;
				col.a =1;
				mat.SetColor("_Color",col);
			}
			oldHit = new RaycastHit();
		}
	}
	
	#endregion
}
