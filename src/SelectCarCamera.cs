using UnityEngine;

/// <summary>
/// One local player's car choice: steer browses the cars, fire confirms. Idle until Init.
/// </summary>
public class SelectCarCamera : MonoBehaviour
{
	public int playerIndex;
	public Transform[] cars;
	public bool isReady;
	public float steerThreshold = 0.5f;

	private bool m_choosing;
	private int m_carIndex;
	private bool m_steerHeld;
	private SmoothFollow2 m_follow;
	private Rewired.Player m_player;

	public void Init()
	{
		m_follow = GetComponent<SmoothFollow2>();
		m_player = Rewired.ReInput.players.GetPlayer(playerIndex);
		m_choosing = true;
		enabled = true;
		isReady = false;
		showCar();
	}

	void Update()
	{
		if (!m_choosing || isReady)
		{
			return;
		}

		// As ExamplePlayerController: the keyboard for player 0, the pad when the keyboard gives nothing.
		float steer = 0f;
		if (playerIndex == 0)
		{
			steer = Input.GetAxis("HorizontalPlayer");
		}
		if (steer == 0f)
		{
			steer = m_player.GetAxis("TurnCar");
		}

		bool confirm = false;
		if (playerIndex == 0)
		{
			confirm = (Input.GetAxis("FirePlayer") == 1.0f);
		}
		if (!confirm)
		{
			confirm = m_player.GetButtonDown("FireGun");
		}

		// One step per push past the threshold.
		if (Mathf.Abs(steer) > steerThreshold)
		{
			if (!m_steerHeld)
			{
				m_steerHeld = true;
				m_carIndex = (m_carIndex + (steer > 0f ? 1 : -1) + cars.Length) % cars.Length;
				showCar();
			}
		}
		else
		{
			m_steerHeld = false;
		}

		if (confirm)
		{
			ExitGames.Client.Photon.Hashtable props = new ExitGames.Client.Photon.Hashtable();
			props["player_Model_" + (playerIndex + 1)] = m_carIndex;
			PhotonNetwork.player.SetCustomProperties(props);
			isReady = true;
		}
	}

	private void showCar()
	{
		m_follow.target = cars[m_carIndex];
	}
}
