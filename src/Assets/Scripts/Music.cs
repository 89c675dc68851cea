/*
 * Keeps one music player alive across scene loads. The first instance becomes the shared one and
 * later copies destroy themselves. Start applies the saved volumes and starts the music if it is
 * silent.
 */
using UnityEngine;

public class Music : MonoBehaviour
{
    public static Music instance;
    public AudioSource music;
    public float sfxVolume;

    void Awake()
    {

        DontDestroyOnLoad(this);

        if (instance == null)
        {
            instance = this;
        }
        else
        {
            DestroyObject(this.gameObject);
        }

    }
    void Start()
    {
        SaveNLoad.LoadSettings();
        if (!music.isPlaying)
        {
            music.Play();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
