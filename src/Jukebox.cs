/*
 * One AudioSource, held in a static and kept across scene loads, plays randomly picked clips.
 * Awake forces a new clip on the first load or in scene 0 and otherwise lets the current track
 * continue. Each frame, Update starts the next clip once the current one has ended.
 */
using UnityEngine;
using InaneGames;
using UnityEngine.Audio;

public class Jukebox : MonoBehaviour
{
    public AudioClip[] musicClips;
    private int m_clipIndex;
    /// <summary>
    /// A static, so it remembers the previous scene index across loads; 0 also marks the first
    /// load.
    /// </summary>
    private static int LAST_LEVEL = 0;
    static AudioSource K_MUSIC;
    public AudioMixerGroup group;
    private ListPicker m_picker;

    public void Awake()
    {
        m_picker = new ListPicker(musicClips.Length);
        // m_clipIndex always holds the next clip to play and is picked in advance.
        m_clipIndex = m_picker.pickRandomIndex();
        createMusic();
        bool hardcore = false;
        if (Jukebox.LAST_LEVEL == 0 || Application.loadedLevel == 0) {
            hardcore = true;
        }

        playNextClip(hardcore);
        Jukebox.LAST_LEVEL = Application.loadedLevel;
    }

    private void createMusic()
    {
        if (Jukebox.K_MUSIC == null) {
            GameObject go = new GameObject();
            if (go) {
                Jukebox.K_MUSIC = go.AddComponent<AudioSource>();
                Jukebox.K_MUSIC.outputAudioMixerGroup = group;
            }
            // Keeping the object across loads, with the static check above, means only one music
            // source is ever created.
            DontDestroyOnLoad(go);
        }
    }

    public void Update()
    {
        playNextClip(false);
    }

    public void playNextClip(bool hardCore)
    {
        // hardCore forces a switch even in the middle of a track, while the normal path waits
        // until playback stops.
        if ((Jukebox.K_MUSIC && !Jukebox.K_MUSIC.isPlaying) || hardCore) {
            AudioClip clip = this.musicClips[m_clipIndex];

            Jukebox.K_MUSIC.clip = clip;
            Jukebox.K_MUSIC.Play();

            m_clipIndex = m_picker.pickRandomIndex();
        }
    }
}
