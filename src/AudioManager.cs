/*
 * Plays sound effects and eases the music pitch toward a target. Only one instance survives scene
 * loads, and any later copy destroys itself. Clips picked at random play on one source with slight
 * volume and pitch variation. Single clips play on a second source at unit volume and pitch, so
 * the two kinds of sound keep separate settings.
 */
using UnityEngine;
using UnityEngine.Audio;

public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;

    [SerializeField] private AudioSource soundSource1, soundSource2, musicSource;

    public float defaultMusicPitch, musicLerpSpeed = 5;
    private float targetMusicPitch;

    public AudioClip buttonHoverSound, buttonClickSound;
    public AudioClip fireSound;
    public AudioClip levelUpSound;
    public AudioClip[] crunchSounds;

    void Awake()
    {
        if (instance == null) 
        { 
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        // The pitch set on the music source in the scene becomes both the default and the first
        // target, so Update holds it steady until ChangeMusicPitch is called.
        defaultMusicPitch = musicSource.pitch;
        targetMusicPitch = defaultMusicPitch;
    }

    public void PlayRandomSound(AudioClip[] clips)
    {
        soundSource1.volume = Random.Range(0.97f, 1.03f);
        soundSource1.pitch = Random.Range(0.95f, 1.05f);
        // The integer overload of Random.Range excludes its upper bound, so the index runs from 0
        // to Length - 1.
        soundSource1.PlayOneShot(clips[Random.Range(0, clips.Length)]);
    }

    public void PlaySound(AudioClip clip)
    {
        soundSource2.volume = 1;
        soundSource2.pitch = 1;
        soundSource2.PlayOneShot(clip);
    }

    public void ChangeMusicPitch(float pitch, float lerpSpeed)
    {
        targetMusicPitch = pitch;
        musicLerpSpeed = lerpSpeed;
    }

    void Update()
    {
        // Unscaled time keeps the pitch glide moving even when Time.timeScale is zero.
        musicSource.pitch = Mathf.Lerp(musicSource.pitch, targetMusicPitch, Time.unscaledDeltaTime * musicLerpSpeed);
    }
}
