/*
 * Plays music through one static AudioSource that is created by the first instance and kept across
 * scene loads. Scene 0 loops the menu music. In other scenes, if more than two cameras exist,
 * normalMusic loops; otherwise dynamic mode starts. In dynamic mode, Update plays one clip at a
 * time from the three-clip set for the current mode. Kill-streak events change the mode, and game
 * over switches to looping gameOverMusic and ends dynamic playback.
 */
using UnityEngine;
using UnityEngine.Audio;
using System.Collections.Generic;

public class DynamicMusic : MonoBehaviour
{
    public enum Mode
    {
        LOW = 0,
        MED = 1,
        HIGH = 2,
    };

    /// <summary>
    /// Each mode uses exactly three clips. fillArray copies the first three entries of each
    /// inspector array, so an array with fewer than three throws.
    /// </summary>
    private int PARTS = 3;

    private Dictionary<Mode, AudioClip[]> m_musicClips;
    public Mode mode = Mode.LOW;
    private int m_clipIndex = 0;

    public AudioClip[] lowClips;
    public AudioClip[] medClips;
    public AudioClip[] highClips;
    public AudioClip gameOverMusic;
    public AudioClip normalMusic;
    public AudioClip menuMusic;

    public static AudioSource m_audio;
    public AudioMixerGroup group;

    /// <summary>
    /// Because this is static, later instances reuse the existing source, and their menuMusic and
    /// group take effect only through the explicit assignments below.
    /// </summary>
    private static AudioSource K_MUSIC = null;

    private bool m_dynamicMusic = true;

    public void Awake()
    {
        createMusic();

        if (Application.loadedLevel > 0)
        {
            setUpDynamicMusic();
        }
        else
        {
            if (K_MUSIC)
            {
                K_MUSIC.loop = true;
                K_MUSIC.clip = menuMusic;
                K_MUSIC.Play();
            }

            m_dynamicMusic = false;
        }
    }

    public void setUpDynamicMusic()
    {
        Camera[] cams = (Camera[])FindObjectsOfType(typeof(Camera));
        if (cams.Length > 2)
        {
            K_MUSIC.clip = normalMusic;
            K_MUSIC.loop = true;
            K_MUSIC.Play();

            m_dynamicMusic = false;
        }
        else
        {
            // Looping is turned off so isPlaying becomes false at the end of each clip, which lets
            // playNextClip start the next one.
            K_MUSIC.Stop();
            K_MUSIC.loop = false;

            m_musicClips = new Dictionary<Mode, AudioClip[]>();
            m_musicClips[Mode.LOW] = new AudioClip[PARTS];
            m_musicClips[Mode.MED] = new AudioClip[PARTS];
            m_musicClips[Mode.HIGH] = new AudioClip[PARTS];

            fillArray(Mode.LOW, lowClips);
            fillArray(Mode.MED, medClips);
            fillArray(Mode.HIGH, highClips);
        }

    }

    void createMusic()
    {
       
        if (K_MUSIC == null)
        {
            GameObject go = new GameObject();
            if (go)
            {
                
                K_MUSIC = go.AddComponent<AudioSource>();
                K_MUSIC.clip = menuMusic;
                K_MUSIC.outputAudioMixerGroup = group;
                K_MUSIC.loop = true;

                K_MUSIC.Play();
            }
            // Keeps the music object alive through scene loads, so the static reference stays
            // valid.
            DontDestroyOnLoad(go);
        }
    }
   

   

    public void OnEnable()
    {
        BaseGameManager.onGameOver += onGameOver;
        BaseGameManager.onSetKillStreak += onSetKillStreak;
    }

    public void OnDisable()
    {
        BaseGameManager.onGameOver -= onGameOver;
        BaseGameManager.onSetKillStreak -= onSetKillStreak;

    }

    public void onSetKillStreak(int kills)
    {
        mode = Mode.LOW;
        // Kills map to modes as 0 or fewer to LOW, 1 to MED, and 2 or more to HIGH. The new mode
        // is heard from the next clip onward.
        if (kills >= 2)
        {
            mode = Mode.HIGH;
        }
        else if (kills >= 1)
        {
            mode = Mode.MED;
        }
    }

    public void onGameOver()
    {
        
        // Without this check, repeated game-over events would restart the game-over track each
        // time.
        if (K_MUSIC && K_MUSIC.clip != gameOverMusic)
        {
            K_MUSIC.clip = gameOverMusic;
            K_MUSIC.loop = true;
            m_dynamicMusic = false;
            K_MUSIC.Play();
        }

    }


    public void fillArray(Mode mode, AudioClip[] clips)
    {
       
        for (int i = 0; i < PARTS; i++)
        {
            m_musicClips[mode][i] = clips[i];
            
        }
    }

    public void Update()
    {
        if (m_dynamicMusic)
        {
            playNextClip();
        }
    }

    public void playNextClip()
    {

        // m_clipIndex cycles 0, 1, 2, 0 and is shared by all modes. For example, after LOW[0] has
        // played, a switch to HIGH plays HIGH[1] next.
        if (K_MUSIC && !K_MUSIC.isPlaying)
        {
            AudioClip clip = m_musicClips[mode][m_clipIndex];
            K_MUSIC.clip = clip;
            K_MUSIC.Play();

            m_clipIndex++;
            if (m_clipIndex > (PARTS - 1))
            {
                m_clipIndex = 0;
            }
        }

    }

}
