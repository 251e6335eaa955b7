using UnityEngine;
using UnityEngine.UI;

public class BackgroundMusicScript : MonoBehaviour
{
    /// <summary>
    /// 0 means music on and 1 means off. An unset key reads as 0, so music plays on first launch.
    /// </summary>
    int musicOn;
    public AudioSource music;
    public GameObject soundButton;
    public Sprite spriteMusicOn;
    public Sprite spriteMusicOff;

    void Awake()
    {
        //Permitir objeto entre escenas
        GameObject[] objects = GameObject.FindGameObjectsWithTag("music");
        // This is the same single-instance rule as the audio object, here for the "music" tag.
        if (objects.Length > 1)
        {
            Destroy(objects[0]);
        }
        DontDestroyOnLoad(this.gameObject);
    }

    // Start is called before the first frame update
    public void Start()
    {
        musicOn = PlayerPrefs.GetInt("background_music");
        //Desactivar icono de música.
        if (musicOn == 0)
        {
            music.Play();
        }
        else
        {
            soundButton.GetComponent<Image>().sprite = spriteMusicOff;
        }
    }

    //Método que permite pulsando el botón de parar musica y viceversa.
    public void stopStartMusic()
    {
        // The saved flag, not the field, decides the toggle. Each press flips the flag, the
        // playback and the icon.
        musicOn = PlayerPrefs.GetInt("background_music");
        if (musicOn == 0)
        {
            music.Stop();
            //Activar icono de música parada.
            soundButton.GetComponent<Image>().sprite = spriteMusicOff;
            PlayerPrefs.SetInt("background_music", 1);
        }
        else
        {
            music.Play();
            //Desactivar icono de música.
            soundButton.GetComponent<Image>().sprite = spriteMusicOn;
            PlayerPrefs.SetInt("background_music", 0);
        }
    }
}
