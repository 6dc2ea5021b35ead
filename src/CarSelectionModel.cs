/*
 * Parents a car model loaded from Resources under m_root, turned 180 degrees and named "Body",
 * either in Awake when isInit is set or through InitRPC, which Init sends buffered so later
 * joiners also run it.
 */
using UnityEngine;

public class CarSelectionModel : MonoBehaviour {
	public string CarModelName;
	public Transform m_root;
	public bool isInit;
	private PhotonView m_view;
	
	public void Awake()
	{
		if(transform){
			m_view = transform.GetComponent<PhotonView>();
		}
		
		if(!isInit)
		return;
		
		GameObject go = Instantiate(Resources.Load(CarModelName, typeof(GameObject)), transform.position, transform.rotation) as GameObject;
		
		go.transform.parent = m_root.transform;
		go.transform.localEulerAngles = new Vector3(0f,180f,0f);
		go.name = "Body";
	}
	
	
	public void Init(int IndexCar)
	{
		m_view.RPC("InitRPC", PhotonTargets.AllBuffered, IndexCar);
	}
	
	[PunRPC]
	public void InitRPC(int IndexCar)
	{
		// Zero or less picks Kar_01; a positive index adds one, so 1 gives "Kar_02_Model".
		if(IndexCar>0){
			IndexCar++;
			CarModelName = "Kar_0"+IndexCar+"_Model";
		}else{
			CarModelName = "Kar_0"+1+"_Model";
		}
		
		GameObject go = Instantiate(Resources.Load(CarModelName, typeof(GameObject)), transform.position, transform.rotation) as GameObject;
		go.transform.parent = m_root.transform;
		go.transform.localEulerAngles = new Vector3(0f,180f,0f);
		go.name = "Body";
	}
	
}
