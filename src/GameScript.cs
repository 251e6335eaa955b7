/*
 * Runs one round: it resets state, spawns a circle prefab on a shrinking interval, counts points
 * and writes the score when a circle calls gameOver. It also tracks how many black circles of each
 * lane type are on screen, and CircleScript uses this to decide whether a new black may appear. A
 * games counter in PlayerPrefs triggers an interstitial request and display every fifth game.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameScript : MonoBehaviour
{
    public Text marker;
    public int points;
    public int frecuency;
    public static bool markpoint;

    //Black types and total
    public int[] blackTypes;
    public int blackPeriode;
    public int blacksInScreen;
    public bool canBeBlack=true;

    public static bool over;
    public static int gamesCount;

    private float miliSecondsCount;


    // Start is called before the first frame update
    void Start()
    {
        frecuency = 750;
        miliSecondsCount = 0;
        points = 0;
        markpoint = false;
        blackTypes= new int[4];
        over = false;

        // Defaults to 1 on first launch and is written back so the key exists before gameOver
        // increments it.
        gamesCount = PlayerPrefs.GetInt("gamesCount",1);
        PlayerPrefs.SetInt("gamesCount", gamesCount);

        if(gamesCount>=5)
        {
            GameObject.Find("AdmobManager").GetComponent<IntersticialScript>().RequestRegularAdd();
        }
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SceneManager.LoadScene("Menu");
        }
        //Aparición de los círculos en pseudoaleatorio
        miliSecondsCount += Time.deltaTime * 1000;
        // After each spawn the counter restarts at 0, so any overshoot past frecuency is dropped.
        if (miliSecondsCount >= frecuency)
        {

            Instantiate(Resources.Load("Prefabs/Circle"));
            miliSecondsCount = 0;
        }
    }

    //Getters y setters de puntos
    public int getPoints()
    {
        return points;
    }
    public void setPoint()
    {
        points++;
        marker.text = points + "";
        // Each point shortens the spawn interval by 1 ms until it reaches 500. It starts at 750,
        // so the floor is reached at 250 points.
        if (frecuency > 500)
        {
            frecuency--;
        }

    }


    //Game Over que pasa a nueva escena y guarda la puntuación
    public void gameOver()
    {
        PlayerPrefs.SetInt("score", points);
        PlayerPrefs.SetInt("gamesCount", gamesCount+1);
        SceneManager.LoadScene("Menu");
        // LoadScene takes effect later, so this check still runs. Resetting to 1 overwrites the
        // increment written just above.
        if(gamesCount>=5)
        {
            PlayerPrefs.SetInt("gamesCount",1);
            GameObject.Find("AdmobManager").GetComponent<IntersticialScript>().ShowAd();
        }
        
    }

    
    //Métodos para el control de los negros.
    public int[] getBlackTypesInGame()
    {
        return blackTypes;
    }

    public void setBlack(int typeBlack, int n)
    {
        blackTypes[typeBlack - 1] = blackTypes[typeBlack - 1] + n;
        blacksInScreen = blacksInScreen + n;
        // Each black spawned while allowed counts toward a run of 15. After the 15th, blacks are
        // disabled until a removal leaves none on screen.
        if (n > 0 && canBeBlack)
        {
            blackPeriode++;
            if (blackPeriode >= 15)
            {
                canBeBlack = false;
                blackPeriode = 0;
            }
        }else if (!canBeBlack && blacksInScreen <= 0)
        {
            canBeBlack = true;
        }
    }

    public bool getCanBeBlack()
    {
        return canBeBlack;
    }

}
