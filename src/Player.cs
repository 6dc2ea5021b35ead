/*
 * Networked car-player component built on Photon. In Awake it finds child weapon and launcher
 * objects through their indexer components and stores them by index. It then activates the current
 * weapon slot through an RPC, so every client shows the same weapon. Color and name are also sent
 * to all clients by RPC, and the owner sends the color again when a new player connects. Firing
 * goes to the guns of the active slot or of slot 0, and Update switches back to slot 0 once a
 * power weapon runs out of ammo. While enabled, the component listens to the static heal and
 * game-over events of BaseGameManager.
 */
using UnityEngine;

public class Player : Photon.PunBehaviour {

    /// <summary>
    /// Read only in init, which runs from Awake. Changing it later does not reach the guns or
    /// PlayerHealth.isBot.
    /// </summary>
    public bool humanOwned = true;

    public float botAttackFireTimeScalar = 1.5f;

    private GameObject[] m_weaponList;
    /// <summary>
    /// m_guns[i] holds the Gun components found under m_weaponList[i]. It is filled once in init
    /// and used only for bot fire-time scaling.
    /// </summary>
    private Gun[][] m_guns;
    public Color color;
    private Color[] m_carColors = { Color.red, Color.blue };
    /// <summary>
    /// Index of the active weapon slot. Slot 0 is the default weapon that fire and Update fall back
    /// to.
    /// </summary>
    private int m_weaponIndex;
    public GameObject[] launchers;

    private PlayerHealth m_health;

    public float crashSpeed = 40.0f;

    private Rigidbody m_body;
    private int m_killSpree;
    private Flag m_flag;

    /// <summary>
    /// Searches the children on every call and returns null when the player carries no Flag.
    /// </summary>
    public Flag getFlag() {
        return gameObject.GetComponentInChildren<Flag>();
    }

	public void Awake () {
        m_body = gameObject.GetComponent<Rigidbody>();
        init();
	}

    /// <summary>
    /// Paired with OnDisable so the static events never call handlers on disabled or destroyed
    /// players.
    /// </summary>
    public void OnEnable() {
        BaseGameManager.onPlayerHeal += onHeal;
        BaseGameManager.onGameOver += onGameOver;
    }

    public void OnDisable() {
        BaseGameManager.onGameOver -= onGameOver;
        BaseGameManager.onPlayerHeal -= onHeal;
    }

    /// <summary>
    /// Runs for every enabled Player when the game-over event fires.
    /// </summary>
    public void onGameOver() {
        PhotonNetwork.Destroy(gameObject);
    }

    /// <summary>
    /// The returned spree count becomes killerSpree in PlayerHealth.updateKillCount.
    /// </summary>
    public int addKill() {
        m_killSpree ++;
        BaseGameManager.setKillStreak(m_killSpree);
        return m_killSpree;
    }

    /// <summary>
    /// Late joiners miss the earlier receiveColor RPC, so the owner sends the stored layer and
    /// color again. m_carSet makes sure setCarColor has already run.
    /// </summary>
    public override void OnPhotonPlayerConnected(PhotonPlayer netPlayer) {
        if (m_carSet && photonView.isMine) {
            updateColor();
        }
    }

    public void updateColor() {
        photonView.RPC("receiveColor", PhotonTargets.All, m_carLayer, m_color.r, m_color.g, m_color.b);
    }

    /// <summary>
    /// Cached by setCarColor so updateColor can send the same values again later.
    /// </summary>
    private bool m_carSet = false;
    private int m_carLayer = 0;
    private Color m_color;
    public void setCarColor(int carLayer, Color color) {
        m_carSet = true;
        m_carLayer = carLayer;
        m_color = color;
        photonView.RPC("receiveColor", PhotonTargets.All, carLayer, color.r, color.g, color.b);
    }

    [PunRPC]
    public void receiveColor(int carLayer, float r, float g, float b) {
        Misc.SetLayerRecursivelyIfNotNamed(gameObject, carLayer, "Radar");
        Color col = new Color(r, g, b);
        MeshRenderer[] mrs = gameObject.GetComponentsInChildren<MeshRenderer>(true);
        for (int i = 0; i < mrs.Length; i ++) {
            Material mat = mrs[i].material;
            mat.SetColor("_TintColor", col);
            this.color = col;
            mat.SetColor("_Color", col);
            mat.SetColor("_RimColor", col);

        }
        Gun[] guns = gameObject.GetComponentsInChildren<Gun>(true);
        for (int ii = 0; ii < guns.Length; ii ++) {
            guns[ii].color = this.color;
        }
    }

    private string m_name;
    /// <summary>
    /// Sends the cached m_name again. Nothing is sent when there is no photonView.
    /// </summary>
    public void updateName() {
        if (photonView) {

            photonView.RPC("receiveName", PhotonTargets.All, m_name);
        }
    }

    public void setName(string name) {
        photonView.RPC("receiveName", PhotonTargets.All, name);
    }

    [PunRPC]
    public void receiveName(string str) {
        m_name = str;
        gameObject.name = str;
        Gun[] guns = gameObject.GetComponentsInChildren<Gun>(true);
        for (int i = 0; i < guns.Length; i ++) {
            guns[i].ownerName = str;
        }

        HealthBar bar = gameObject.GetComponentInChildren<HealthBar>();
        if (bar) {
            bar.setName(str);
        }
        Debug.Log("player receiveName"+ bar);
    }

    /// <summary>
    /// Slots are filled by each indexer's own index, not by hierarchy order. The indices must
    /// therefore be unique and run from 0 to count-1, or a slot stays null or the index goes out of
    /// range. Weapons take the player's layer, and each gun receives the public color value as it
    /// stands at this point, before any receiveColor.
    /// </summary>
    public void init() {
        m_health = gameObject.GetComponent<PlayerHealth>();
        m_health.isBot = !humanOwned;
        GunIndexer[] weaponIndices = gameObject.GetComponentsInChildren<GunIndexer>();
        m_weaponList = new GameObject[weaponIndices.Length];
        LauncherIndexer[] launcherIndices = gameObject.GetComponentsInChildren<LauncherIndexer>();
        launchers = new GameObject[launcherIndices.Length];
        for (int i = 0; i < launcherIndices.Length; i ++) {
            int index = launcherIndices[i].index;
            launchers[index] = launcherIndices[i].gameObject;
        }
        for (int i = 0; i < weaponIndices.Length; i ++) {
            int index = weaponIndices[i].gunIndex;
            weaponIndices[i].gameObject.layer = gameObject.layer;
            Misc.SetLayerRecursively(weaponIndices[i].gameObject, gameObject.layer);
            m_weaponList[index] = weaponIndices[i].gameObject;
        }
        m_guns = new Gun[m_weaponList.Length][];
        for (int i = 0; i < m_weaponList.Length; i ++) {
            Gun[] guns = m_weaponList[i].GetComponentsInChildren<Gun>();
            m_guns[i] = guns;
            for (int ii = 0; ii < guns.Length; ii ++) {
                guns[ii].humanOwned = humanOwned;
                guns[ii].color = color;
            }
        }
        // m_weaponIndex starts at 0, so the first activation selects the default slot.
        activateWeapon(m_weaponIndex);
    }

    /// <summary>
    /// Only bots are affected, and the effect compounds: calling it twice with 1.5 multiplies
    /// fireTime by 2.25.
    /// </summary>
    public void setBotAttackTimeScalar(float scalar) {
        for (int i = 0; i < m_guns.Length; i ++) {
            Gun[] guns = m_guns[i];
            for (int ii = 0; ii < guns.Length; ii ++) {
                if (!humanOwned) {
                    guns[ii].fireTime *= scalar;
                }
            }
        }
    }

    /// <summary>
    /// The heal event is broadcast to every Player, so only the one owned by the given PhotonPlayer
    /// heals.
    /// </summary>
    public void onHeal(PhotonPlayer player, float val) {
        if (photonView.owner == player) {
            heal(val);
        }
    }

    public void heal(float val) {
        m_health = gameObject.GetComponent<PlayerHealth>();
        if (m_health) {
            m_health.Heal(val);
        }
    }

    public void activateWeapon(int weaponIndex) {
        if (photonView) {
            photonView.RPC("activateWeaponRPC", PhotonTargets.All, weaponIndex);
        }
    }

    [PunRPC]
    public void activateWeaponRPC(int weaponIndex) {
        m_weaponIndex = weaponIndex;
        for (int i = 1; i < m_weaponList.Length; i ++)
        {
            m_weaponList[i].SetActive(false);
        }
        m_weaponList[weaponIndex].SetActive(true);

        Gun[] guns = m_weaponList[weaponIndex].GetComponentsInChildren<Gun>();
        for (int i = 0; i < guns.Length; i ++) {
            guns[i].refill();
        }

        for (int i = 0; i < launchers.Length; i ++) {
            int wepPerShot = guns[0].projectilesPerShot;
            if (launchers[i]) {
                launchers[i].SetActive(i < wepPerShot);
            }
        }
    }

    /// <summary>
    /// When useAlt is false, the active slot fires. When useAlt and alt are both true, the active
    /// slot fires only if it is not slot 0. When useAlt is true and alt is false, slot 0 fires.
    /// </summary>
    public void fire(bool alt = true, bool useAlt = false) {
        if ((alt && useAlt) || !useAlt) {
            if (!useAlt || m_weaponIndex != 0) {
                Gun[] guns = m_weaponList[m_weaponIndex].GetComponentsInChildren<Gun>();
                for (int i = 0; i < guns.Length; i ++) {
                    guns[i].fire();
                }
            }
        }
        else {
            Gun[] guns = m_weaponList[0].GetComponentsInChildren<Gun>();
            for (int i = 0; i < guns.Length; i ++) {
                guns[i].fire();
            }
        }
    }

    /// <summary>
    /// Stops both the active slot and slot 0. When the active slot is 0, the same guns are stopped
    /// twice.
    /// </summary>
    public void stopfire() {
        Gun[] guns = m_weaponList[m_weaponIndex].GetComponentsInChildren<Gun>();
        for (int i = 0; i < guns.Length; i ++) {
            guns[i].stopfire();
        }

        guns = m_weaponList[0].GetComponentsInChildren<Gun>();
        for (int i = 0; i < guns.Length; i ++) {
            guns[i].stopfire();
        }
    }

    /// <summary>
    /// Each frame, an empty non-default weapon is replaced by slot 0 through the activation RPC.
    /// </summary>
    public void Update() {
        if (m_weaponIndex != 0 && getWeaponAmmo() == 0) {
            m_weaponIndex = 0;
            activateWeapon(m_weaponIndex);
        }
    }

    /// <summary>
    /// Reads only the first Gun in the active slot. A slot with no Gun counts as 0 ammo, which
    /// triggers the Update fallback.
    /// </summary>
    public int getWeaponAmmo() {
        int ammo = 0;
        Gun gun = m_weaponList[m_weaponIndex].GetComponentInChildren<Gun>();
        if (gun) {
            ammo = gun.getAmmoCount();
        }
        return ammo;
    }

    public bool hasPowerWeapon() {
        return !(m_weaponIndex == 0);
    }
}
