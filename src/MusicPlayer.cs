using UnityEngine;

public class MusicPlayer : MonoBehaviour
{
    static MusicPlayer instance;

    public AudioSource audioSource;
    public float musicVolume;
    // In the driver's view the music comes from the car radio, at this share of musicVolume.
    public float radioVolume = 0.5f;

    void Awake()
    {
        // One player for the whole run: the copy in a reloaded menu scene removes itself.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        audioSource = GetComponent<AudioSource>();
        musicVolume = PlayerPrefs.HasKey("MUSICVOLUME") ? PlayerPrefs.GetFloat("MUSICVOLUME") : 1f;
    }

    public void StartMusic()
    {
        if (!audioSource.isPlaying)
        {
            audioSource.volume = musicVolume;
            audioSource.Play();
        }
    }

    public void SetVolume(float volume)
    {
        audioSource.volume = volume;
    }

    public void SwitchToRadio()
    {
        audioSource.volume = radioVolume * musicVolume;
    }

    public void SwitchFromRadio()
    {
        audioSource.volume = musicVolume;
    }
}
