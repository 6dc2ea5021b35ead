/// <summary>
/// Moves a ring pickup among scene positions marked by RinguLocation. When the local player touches
/// it, that player gets a point and a lead check, and the ring is disabled. The master then picks a
/// new spot and sends it to all clients, which move the ring and enable it again.
/// </summary>
public class Ringu : UnityEngine.MonoBehaviour {
	private InaneGames.ListPicker m_listPicker;
	private RinguLocation[] m_locations;
	private float m_ringTime;
	private UnityEngine.AudioSource m_audio;
	private void Start() {
		this.m_locations = (RinguLocation[])UnityEngine.Object.FindObjectsOfType(typeof(RinguLocation));
		this.m_listPicker = new InaneGames.ListPicker(this.m_locations.Length);
		this.m_audio = base.gameObject.GetComponent<UnityEngine.AudioSource>();
		this.moveRinguPosition();
	}
	public void Update() {
		// Cooldown timer; touches count only when it is below zero.
		this.m_ringTime -= UnityEngine.Time.deltaTime;
	}
	public void OnTriggerEnter(UnityEngine.Collider col) {
		Player player = col.GetComponentInParent<Player>();
		PhotonView view = col.GetComponentInParent<PhotonView>();
		// Only the client that owns the touching object scores, so one touch is not counted on
		// every client.
		if (player && this.m_ringTime < 0f && view && view.isMine) {
			ScoreManager scoreManager = (ScoreManager)UnityEngine.Object.FindObjectOfType(typeof(ScoreManager));
			if (scoreManager != null) {
				scoreManager.addPoints(col.gameObject.layer, 1);
			}
			AudioManager audioManager = (AudioManager)UnityEngine.Object.FindObjectOfType(typeof(AudioManager));
			if (audioManager != null) {
				audioManager.checkLead(col.gameObject.layer);
			}
			// One second of cooldown and a disabled collider block repeat pickups until
			// setPositionRPC enables it again.
			this.m_ringTime = 1f;
			base.gameObject.GetComponent<UnityEngine.Collider>().enabled = false;
			if (this.m_audio != null) {
				this.m_audio.Play();
			}

			// The new spot is picked on the master and then sent to all clients.
			base.gameObject.GetPhotonView().RPC("moveRinguPosition", PhotonTargets.MasterClient, new object[0]);
		}
	}
	[PunRPC]
	public void moveRinguPosition() {
		if (PhotonNetwork.isMasterClient) {
			int index = this.m_listPicker.pickRandomIndex();
			base.gameObject.GetPhotonView().RPC("setPositionRPC", PhotonTargets.All, new object[] {
				this.m_locations[index].transform.position
			});
		}
	}
	[PunRPC]
	public void setPositionRPC(UnityEngine.Vector3 pos) {
		base.transform.position = pos;
		base.gameObject.GetComponent<UnityEngine.Collider>().enabled = true;
	}
}
