using UnityEngine;

public class RoomJoiner : MonoBehaviour
{
	public string roomName;

	/// <summary>
	/// roomName must be set before Join is called.
	/// </summary>
	public void Join()
	{
		PhotonNetwork.JoinRoom(roomName);
	}
}
