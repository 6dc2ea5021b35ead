/*
 * Tracks health, boost and spawn invulnerability for a damageable object and keeps them in sync
 * over Photon. Damage enters through damage, which sends the GetShot RPC to all clients. Each
 * client subtracts the damage, but only the owner handles death: the explosion RPC, scoring
 * through updateKillCount, the respawn request, the flag-drop notice and the network destroy.
 * Update regenerates health and boost, counts invulnerability down and removes the halo once it
 * ends. The owner streams boost, health and invulnerability time in OnPhotonSerializeView.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;
using SnazzlebotTools.ENPCHealthBars;

public class PlayerHealth : Photon.MonoBehaviour {
    public delegate void Respawn(float time);
    public event Respawn RespawnMe;
    public delegate void SendMessage(string MessageOverlay);
    public event SendMessage SendNetworkMessage;

    public float healthRegenRate = 2;
    public float maxHealth = 100;
    public float boostRegenRate = 2;
    public float maxBoost = 100;
    public int points = 100;
    public float m_boost;
    public float m_health;
    public bool isBot = false;

    private bool m_dead = false;
    public bool isMonster = false;
    private float lastHitTime = 0.0125f;
    private float m_lastHitTime;
    public int killstreak = 0;
    public GameObject halo;
    private Transform my_Transform;

    public float invulnerableTime = 2.0f;
    /// <summary>
    /// Starts at invulnerableTime in Start. GetShot ignores all damage while it is above zero.
    /// </summary>
    private float m_invulnerableTime;

    /// <summary>
    /// Indexed by layer minus 8 in killedPlayerTextRPC, so a player on layer 9 gets colors[1],
    /// "blue". A layer outside 8 to 16 falls outside the array.
    /// </summary>
    public static string[] colors = {"red", "blue", "green", "yellow", "", "purple", "white", "orange", "black"};
    public ENPCHealthBar bar;

    public CarSpawn carSpawn;
    public AISpawn aiSpawn;

    /// <summary>
    /// One entry is picked at random when a bot kills a human in the single-player campaign.
    /// </summary>
    private string[] tauntMessages = {"Hah", "Eat shit and Die","I've seen snails move faster then you","Suck it!","Pathetic","Take that you criminal scum!","Is that the best you've got!","I'm a god damn killing machine","And I'm all out of bubble gum."};

    public bool isPlayerObject = true;
    public string explosionString = "MegaExplosion";
    public float explosionPower = 10000.0f;
    public float explosionRadius = 1000.0f;
    private Thinksquirrel.CShake.CameraShake m_cameraShake;



    /// <summary>
    /// In GlassCannons mode, maxHealth becomes 1 and regeneration 0. The later m_health = maxHealth
    /// then also leaves health at 1.
    /// </summary>
    public void Start() {
        my_Transform = transform;
        bar = gameObject.GetComponent<ENPCHealthBar>();
        PUNRaceManager race = (PUNRaceManager)FindObjectOfType(typeof(PUNRaceManager));
        if (race && race.mode == PUNRaceManager.GameMode.GlassCannons) {
            m_health = 1;
            healthRegenRate = 0;
            maxHealth = 1;
        }
        m_health = maxHealth;
        m_invulnerableTime = invulnerableTime;
    }

    /// <summary>
    /// Not clamped, so health can exceed maxHealth until the next Update.
    /// </summary>
    public void setHealth(float health) {
        m_health = health;
    }

    /// <summary>
    /// Plain ratio: for example, 25 health with 100 max gives 0.25.
    /// </summary>
    public float getHealthAsScalar() {
        return m_health/maxHealth;
    }

    public float getBoostScalar() {
        return m_boost/maxBoost;
    }

    /// <summary>
    /// Layers identify players here. The first Player on the layer is returned, or null if none is
    /// found.
    /// </summary>
    public Player getPlayerByLayer(int layer) {
        Player ply = null;
        Player[] players = (Player[])FindObjectsOfType(typeof(Player));
        for (int i = 0; i < players.Length && ply == null; i ++) {
            if (players[i].gameObject.layer == layer) {
                ply = players[i];
            }
        }
        return ply;
    }

    [PunRPC]
    public void killedPlayerTextRPC(int killerColor, int killedColor, string killerName, string killedName) {
        ScoreFlash.Push("<color=" + colors[killerColor] + ">" + killerName + "</color> killed <color=" + colors[killedColor] + ">" + killedName + "</color>!");
    }

    [PunRPC]
    public void killedPlayerRPC(int killerSpree, int killerLayer) {
        PUNRaceManager race = (PUNRaceManager)FindObjectOfType(typeof(PUNRaceManager));
        if (race) {
            race.killedPlayer(killerSpree, killerLayer);
        }
    }

    /// <summary>
    /// A kill counts as self-inflicted when the killer layer equals this object's layer, which is
    /// always the case for killSelf. For other kills, the killer's spree is raised, the score
    /// manager is updated and the kill text is broadcast. In the campaign, a human killed by a bot
    /// that can be found gets a taunt and killedByABot. race.killedPlayer runs there only when the
    /// killer is not a bot or the victim is a bot. In multiplayer the kill is broadcast by RPC
    /// instead.
    /// </summary>
    private void updateKillCount(string killerName, int killerLayer, bool killedByBot) {
        bool selfKill = killerLayer == gameObject.layer;
        ScoreManager manager = (ScoreManager)FindObjectOfType(typeof(ScoreManager));
        PUNRaceManager race = (PUNRaceManager)FindObjectOfType(typeof(PUNRaceManager));
        if (!selfKill) {
            if (manager) {
                // Stays 1 when no Player is found on the killer layer.
                int killerSpree = 1;
                Player p = getPlayerByLayer(killerLayer);
                if (p) {
                    killerSpree = p.addKill();
                }
                int killerLayerAdjusted = killerLayer-8;
                int killedLayerAdjusted = gameObject.layer-8;

                manager.addKill(killerLayer, gameObject.layer);

                if (photonView) { //call RPC to update game text string
                    photonView.RPC("killedPlayerTextRPC", PhotonTargets.All, killerLayerAdjusted, killedLayerAdjusted, killerName, gameObject.name);
                }
                if (PUNRaceManager.SINGLE_PLAYER_CAMPAIGN) {
                    bool killedByPlayer = killedByBot && !isBot;
                    if (killedByBot && p && !isBot) {
                        race.addBotMessage(p.gameObject.name, tauntMessages[UnityEngine.Random.Range(0, tauntMessages.Length)]);
                        race.killedByABot();
                    }
                    else if (!killedByPlayer) {
                        race.killedPlayer(killerSpree, killerLayer);
                    }
                }
                else if (photonView) { //Call RPC to update kills
                    photonView.RPC("killedPlayerRPC", PhotonTargets.All, killerSpree, killerLayer);
                }

            }
        }
        else {
            if (!isBot) {
                race.killedSelf();
            }
            if (manager) {
                manager.addDeath(gameObject.layer);
            }
        }
    }

    /// <summary>
    /// Values are written and read in the same order: boost, health, invulnerability. Any change
    /// must keep both sides matched.
    /// </summary>
    private void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) {
        if (stream.isWriting)
        {
            stream.SendNext(this.m_boost);
            stream.SendNext(this.m_health);
            stream.SendNext(this.m_invulnerableTime);
        }
        else
        {
            this.m_boost = (float)stream.ReceiveNext();
            this.m_health = (float)stream.ReceiveNext();
            this.m_invulnerableTime = (float)stream.ReceiveNext();

        }
    }

    /// <summary>
    /// Runs on every client, so remote copies regenerate locally between serialized updates. For
    /// example, a rate of 2 over 0.5 seconds adds 1 health.
    /// </summary>
    public void Update() {
        if (bar) {
            float scalar = m_health/maxHealth;
            bar.Value = (int)(scalar*100.0f);
            bar.Name = gameObject.name;
        }

        m_invulnerableTime -= Time.deltaTime;
        m_boost += boostRegenRate * Time.deltaTime;
        if (m_boost >= maxBoost) {
            m_boost = maxBoost;
        }
        m_health += healthRegenRate*Time.deltaTime;
        if (m_health > maxHealth) {
            m_health = maxHealth;
        }
        // Once destroyed, the halo tests false, so Destroy is not called again.
        if (m_invulnerableTime < 0.0f && halo) {
            Destroy(halo);
        }
    }

    public float getHealth() {
        return m_health;
    }

    public void useBoost() {
        m_boost = 0;
    }

    public void Heal(float val) {
        m_health += val;
        if (m_health > maxHealth) {
            m_health = maxHealth;
        }
    }

    /// <summary>
    /// Without a photonView the damage is dropped. The weapon name is sent as an empty string.
    /// </summary>
    public void damage(float damage, string killerName, int killerLayer, bool ownedByBot) {
        if (photonView) {
            photonView.RPC("GetShot", PhotonTargets.All, damage, killerName, killerLayer, ownedByBot, string.Empty);
        }
    }

    /// <summary>
    /// Uses this object's own name and layer, so the 1000 damage scores as a self-kill. It is
    /// ignored while invulnerable.
    /// </summary>
    public void killSelf() {
        damage(1000, gameObject.name, gameObject.layer, isBot);
    }

    [PunRPC]
    public void createExplosionRPC(Vector3 pos) {
        // The prefab name is explosionString plus the EXPLOSION preference, which defaults to 1,
        // so the default name is "MegaExplosion1".
        GameObject obj = (GameObject)Resources.Load(explosionString + PlayerPrefs.GetInt("EXPLOSION", 1));
        if (obj) {
            Instantiate(obj, pos, Quaternion.identity);
        }
    }

    public void setCameraShake(Thinksquirrel.CShake.CameraShake shake) {
        m_cameraShake = shake;
    }

    /// <summary>
    /// Also refills current health to the new maximum.
    /// </summary>
    public void setMaxHealth(float health) {
        m_health = health;
        maxHealth = health;
    }

    [PunRPC]
    public void GetShot(float damage, string killerName, int killerLayer, bool killedByBot, string WeaponName) {
        if (m_invulnerableTime > 0.0f) {
            return;
        }
        m_health -= damage;
        if (!isBot && photonView && photonView.isMine && isPlayerObject && m_cameraShake) {
            m_cameraShake.Shake();
        }
        if (m_health <= 0 && photonView.isMine && !m_dead) {
            photonView.RPC("createExplosionRPC", PhotonTargets.All, transform.position);
            if (isPlayerObject && !isMonster) {
                updateKillCount(killerName, killerLayer, killedByBot);
            }
            m_dead = true;
            if (!isMonster) {
                if (aiSpawn != null) {
                    // Both spawners are asked to recreate the car with a 3-second argument.
                    aiSpawn.recreateCar(3.0f);
                }
                if (carSpawn != null) {
                    carSpawn.recreateCar(3.0f);
                }
            }
            // Unparenting the camera keeps it alive when the network destroy removes this object.
            Camera cam = gameObject.GetComponentInChildren<Camera>();
            if (cam) {
                cam.transform.parent = null;
            }
            Flag flag = gameObject.GetComponentInChildren<Flag>();
            if (flag) {
                BaseGameManager.playerDieWithFlag();
            }

            PhotonNetwork.Destroy(gameObject);
        }
        handleMine(WeaponName);

    }

    /// <summary>
    /// A hit from a weapon whose name contains "Mine" activates every DamagableTrigger within 5
    /// units whose WeaponName also contains "Mine".
    /// </summary>
    private void handleMine(string WeaponName) {
        if (WeaponName.Contains ("Mine")) {
            Collider[] cols = Physics.OverlapSphere(my_Transform.position, 5.0f);
            for (int i= 0; i < cols.Length; i++) {
                var mine = cols[i].GetComponent<DamagableTrigger>();
            
                if (mine != null && mine.WeaponName.Contains("Mine")) {
                    mine.Activate();
                }
            }
        }
    }
}
