/*
 * Keeps one persistent looping music player alive across scene loads. Create builds a "Music
 * Controller" object with a looping AudioSource and this component. Awake keeps the first
 * instance. When a later copy wakes, it hands its clip to the surviving instance and destroys
 * itself. PlayMusic swaps tracks loaded from the Resources "Music" folder by name.
 */
using UnityEngine;
using TORBEZA.BBTC.CameraControl;

public class MusicSingleton : MonoBehaviour
{

    private static MusicSingleton instance;
    private AudioSource audioSource;

    public static MusicSingleton Instance
    {
        get
        {
            return instance;
        }
    }

    void Awake()
    {

        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);
            audioSource = GetComponent<AudioSource>();
        }
        else
        {
            if (instance != this)
            {
                audioSource = GetComponent<AudioSource>();
                // The survivor swaps tracks only when it has no clip or the names differ, so a
                // scene that asks for the track already playing does not restart it.
                if (instance.audioSource.clip == null || instance.audioSource.clip.name != audioSource.clip.name)
                {
                    instance.audioSource.Stop();
                    Resources.UnloadAsset(instance.audioSource.clip);
                    instance.audioSource.clip = audioSource.clip;
                    instance.audioSource.Play();
                    instance.audioSource.volume = 0.5f;
                }
                Destroy(gameObject);
            }
        }
    }
    public static void Create()
    {
        if (GameObject.Find("Music Controller") == null)
        {
            GameObject gameObject = new GameObject("Music Controller");
            // The AudioSource is added before MusicSingleton because AddComponent runs Awake at
            // once, and Awake fetches this AudioSource with GetComponent.
            AudioSource audioSource = gameObject.AddComponent<AudioSource>();
            audioSource.loop = true;
            gameObject.AddComponent<MusicSingleton>();
        }
    }

    public void PlayMusic(string name)
    {
        // Asking for the current track returns early so playback is not restarted. If the load
        // finds no clip, the current track keeps playing.
        if (audioSource.clip != null && audioSource.clip.name == name)
        {
            return;
        }
        AudioClip clip = Resources.Load<AudioClip>("Music/" + name);
        if (clip != null)
        {
            audioSource.Stop();
            Resources.UnloadAsset(audioSource.clip);
            audioSource.clip = clip;
            audioSource.Play();
            audioSource.volume = 0.5f;
        }


    }


}
