/*
 * Lays out split-screen car selection cameras and moves on once every local player is ready. Init
 * reads the player count from the Photon player's custom properties, while InitJoin fixes it at
 * one for the room-joining flow; both then call SetCameraSize. Update polls readiness every frame;
 * in the normal flow CallLoadRace runs on each frame the count holds, and in the joining flow Join
 * runs once, guarded by isJoin. Back retargets the main camera and undoes the layout.
 */
using UnityEngine;

public class CarSelectionMenu : MonoBehaviour {
	public SmoothFollow2 m_Camera;
	public Transform CameraMainPosition;
	
	public SmoothFollow2[] PlayerCameras;
	
		
	private int humanPlayers;
	
	public PUNMenu m_PUNMenu;
	
	RoomJoiner m_roomJoiner;
	private bool isRoomjoiner;
	private bool isJoin;
	
	
	/// <summary>
	/// Overwrites any PUNMenu assigned in the inspector with the first one found in the scene.
	/// </summary>
	void Awake(){
		m_PUNMenu = FindObjectOfType(typeof(PUNMenu)) as PUNMenu;
	}
	
	
	public void Init()
	{
		isRoomjoiner = false;
		// The cast needs the "humanPlayers" custom property to hold a boxed int.
		humanPlayers = (int)PhotonNetwork.player.customProperties["humanPlayers"];
		SetCameraSize(PlayerCameras, humanPlayers);
	}
	
	public void InitJoin(RoomJoiner _roomJoiner){
		isRoomjoiner = true;
		isJoin = false;
		m_roomJoiner = _roomJoiner;
		
		humanPlayers =1;
		SetCameraSize(PlayerCameras, humanPlayers);
	}
	
	/// <summary>
	/// Of the first _num cameras, only camera 0 stays active with a full-screen viewport; the rest
	/// are parked at a fixed position and deactivated.
	/// </summary>
	private void ResetCameras(SmoothFollow2[] _camera, int _num)
	{
		for (int i = 0; i < _num; i++) {
			_camera[i].GetComponent<SelectCarCamera>().enabled = false;
			if(i == 0){
				_camera[i].GetComponent<Camera>().rect = new Rect(0f,0f,1f,1f);
			}else{
				_camera[i].transform.position = new Vector3(-63,-68,307);
				_camera[i].gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Rects are normalized screen space: with 2 players camera 0 gets the top half and camera 1
	/// the bottom; with 3, camera 0 spans the top and cameras 1 and 2 split the bottom; with 4 they
	/// fill the quadrants in reading order. A count of 1 leaves camera 0's rect unchanged, and
	/// other counts change nothing.
	/// </summary>
	private void SetCameraSize(SmoothFollow2[] _camera, int _num)
	{
		if(_num == 1){
			PlayerCameras[0].GetComponent<SelectCarCamera>().Init();
		}if(_num == 2){		
			for (int i = 0; i < _num; i++) {
				if(i == 0){
					_camera[i].gameObject.SetActive(true);
					PlayerCameras[i].GetComponent<SelectCarCamera>().Init();
					_camera[i].GetComponent<Camera>().rect = new Rect(0f,0.5f,1f,0.5f);
				}if(i == 1){
					_camera[i].gameObject.SetActive(true);
					PlayerCameras[i].GetComponent<SelectCarCamera>().Init();
					_camera[i].GetComponent<Camera>().rect = new Rect(0f,0f,1f,0.5f);
				}
			}
		}if(_num == 3){
			for (int i = 0; i < _num; i++) {
				if(i == 0){
					_camera[i].gameObject.SetActive(true);
					PlayerCameras[i].GetComponent<SelectCarCamera>().Init();
					_camera[i].GetComponent<Camera>().rect = new Rect(0f,0.5f,1f,0.5f);
				}if(i == 1){
					_camera[i].gameObject.SetActive(true);
					PlayerCameras[i].GetComponent<SelectCarCamera>().Init();
					_camera[i].GetComponent<Camera>().rect = new Rect(0f,0f,0.5f,0.5f);
				}if(i == 2){
					_camera[i].gameObject.SetActive(true);
					PlayerCameras[i].GetComponent<SelectCarCamera>().Init();
					_camera[i].GetComponent<Camera>().rect = new Rect(0.5f,0f,0.5f,0.5f);
				}
			}
		}if(_num == 4){
			for (int i = 0; i < _num; i++) {
				if(i == 0){
					_camera[i].gameObject.SetActive(true);
					PlayerCameras[i].GetComponent<SelectCarCamera>().Init();
					_camera[i].GetComponent<Camera>().rect = new Rect(0f,0.5f,0.5f,0.5f);
				}if(i == 1){
					_camera[i].gameObject.SetActive(true);
					PlayerCameras[i].GetComponent<SelectCarCamera>().Init();
					_camera[i].GetComponent<Camera>().rect = new Rect(0.5f,0.5f,0.5f,0.5f);
				}if(i == 2){
					_camera[i].gameObject.SetActive(true);
					PlayerCameras[i].GetComponent<SelectCarCamera>().Init();
					_camera[i].GetComponent<Camera>().rect = new Rect(0f,0f,0.5f,0.5f);
				}if(i == 3){
					_camera[i].gameObject.SetActive(true);
					PlayerCameras[i].GetComponent<SelectCarCamera>().Init();
					_camera[i].GetComponent<Camera>().rect = new Rect(0.5f,0f,0.5f,0.5f);
				}
			}
		}
	}
	
	void OnDisable()
	{
	}
	
	void CheckPlayersReady()
	{
		int readyPlayers = 0;
		// humanPlayers stays 0 until Init or InitJoin runs, so nothing fires before then.
		for (int i = 0; i < humanPlayers; i++)
		{
			bool isReady = PlayerCameras[i].GetComponent<SelectCarCamera>().isReady;
			if(isReady){
				readyPlayers ++;
			}
			if(readyPlayers >= humanPlayers){
				if(!isRoomjoiner)
				{
					m_PUNMenu.CallLoadRace();
				}else{
					if(!isJoin){	
						m_roomJoiner.Join();
					}
					isJoin = true;
				}
			}
		}
	}
	
	public void JoinRoom()
	{
		m_roomJoiner.Join();
	}
	
	void Update()
	{		
		CheckPlayersReady();
	}
	
	public void Back()
	{
		if(m_Camera){
			m_Camera.target = CameraMainPosition;
		}
		
		if(PlayerCameras != null)
		{
			ResetCameras(PlayerCameras, humanPlayers);
		}
	}
}
