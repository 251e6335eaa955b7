/*
 * Keeps one sound-effect player alive across scene loads and, when gameplay scripts ask, plays
 * either the coin clip or the fail clip through MusicSource.
 */
using UnityEngine;

public class AudioScript : MonoBehaviour
{
    public AudioClip soundDo;
    public AudioClip soundRe;
    public AudioClip soundMi;
    public AudioClip soundFa;
    public AudioClip soundSol;
    public AudioClip soundLa;
    public AudioClip soundSi;
    public AudioClip soundCoin;
    public AudioClip soundFail;
    public AudioSource MusicSource;

    void Awake()
    {
        GameObject[] objects = GameObject.FindGameObjectsWithTag("audio");
        // If two or more objects are tagged audio, the first one found is destroyed before this
        // object is kept across scene loads.
        if (objects.Length > 1)
        {
            Destroy(objects[0]);
        }
        DontDestroyOnLoad(this.gameObject);
    }

    // Start is called before the first frame update
    void Start()
    {
        MusicSource.clip = soundCoin;
    }

    public void playRandomSound()
    {
        MusicSource.clip = soundCoin;
        MusicSource.Play();
    }

    public void failSound()
    {
        MusicSource.clip = soundFail;
        MusicSource.Play();
    }
   
}
