/*
 * Drives one falling or rising circle from spawn to removal. On Start it asks GameScript for the
 * current score and the black-circle counters, then picks a colour, a speed, a vertical direction
 * and an x range. For a black circle it records its lane type back into GameScript. Update moves
 * the circle and removes it past the play area. On a trigger, a matching colour adds a point and
 * plays the coin sound, and a black circle ends the game.
 */
using UnityEngine;

public class CircleScript : MonoBehaviour
{
    private Vector3 move;
    private int direction;
    private float speed;
    private float minSpeed;
    private float maxSpeed;
    private float minX;
    private float maxX;
    //Red - 0; Blue - 1; Yellow - 2; Black - 4
    private int color;
    private int typeBlack;
    private GameScript gameScript;

    // Start is called before the first frame update
    void Start()
    {
        SpriteRenderer auxRen=gameObject.GetComponent<SpriteRenderer>();
        gameScript = GameObject.Find("Fondo").GetComponent<GameScript>();
        int[] blackTypes = gameScript.getBlackTypesInGame();
        int totalBlackTypes= blackTypes[0] + blackTypes[1] + blackTypes[2]+blackTypes[3];
        // Works out to 1/2^n, where n is the number of blacks on screen. With 0 blacks the chance
        // is 1, with 1 it is 0.5, with 2 it is 0.25, so each extra black halves the odds of
        // another.
        float chanceBlack = 2/Mathf.Pow(2,(totalBlackTypes+1));
        if(Random.value<chanceBlack && gameScript.getCanBeBlack())
        {
            color = 4;
            auxRen.color = new Color(0.0f,0.0f, 0.0f, 1.0f);
            name="CBlack";
        }
        else
        {
            // The colour follows the score in cycles of 50. For 57 points, 57 % 50 = 7, so the
            // circle is red. Values 30 to 49 give a random colour.
            int aux = gameScript.getPoints() % 50;
            if (aux < 10)
            {
                color = 0;
            }
            else if (aux >= 10 && aux < 20)
            {
                color = 1;
            }
            else if (aux >= 20 && aux < 30)
            {
                color = 2;
            }
            else
            {
                // The integer Random.Range excludes its upper bound, so only 0, 1 or 2 can come
                // out, never the black value.
                color = Random.Range(0, 3);
            }

            //Diferentes colores según el tipo de círculo
            switch(color)
            {
                case 0:
                    // The colour is copied from the matching prefab's SpriteRenderer, so changing
                    // a prefab's tint also changes its circles.
                    auxRen.color =((GameObject)Resources.Load("Prefabs/Red")).GetComponent<SpriteRenderer>().color;
                    name = "CRed";
                    break;
                case 1:
                    auxRen.color =((GameObject)Resources.Load("Prefabs/Blue")).GetComponent<SpriteRenderer>().color;
                    name = "CBlue";
                    break;
                case 2:
                    auxRen.color = ((GameObject)Resources.Load("Prefabs/Yellow")).GetComponent<SpriteRenderer>().color;
                    name = "CYellow";
                    break;
            }
        }

        minSpeed = 50;
        maxSpeed = 70;
        //Dependiendo de pseudo aleatorio van hacia abajo o hacia arriba.
        if(Random.value<0.5f)
        {
            direction = -1;
        }
        else
        {
            direction = 1;
        }
        //Flujo normal de juego con círculos de distinto color.
        if (color != 4)
        {
            speed = Random.Range(minSpeed, maxSpeed);
            minX = -40;
            maxX = 40;
        }
        else
        {
            // Every black moves at 60, so blacks never catch up with each other.
            speed = (minSpeed + maxSpeed) / 2;
            //Si es negro casi siempre se pone diférente del anterior.
            if (blackTypes[0] > 0 || blackTypes[3] > 0)
            {
                if (direction == -1)
                {
                    minX = -40;
                    maxX = 0;
                    typeBlack = 1;
                }
                else
                {
                    minX = 0;
                    maxX = 40;
                    typeBlack = 4;
                }
            }else if (blackTypes[1] > 0 || blackTypes[2] > 0)
            {
                if (direction == -1)
                {
                    minX = 0;
                    maxX = 40;
                    typeBlack = 2;
                }
                else
                {
                    minX = -40;
                    maxX = 0;
                    typeBlack = 3;
                }
            }
            else
            {
                if (Random.value < 0.5f)
                {
                    if (direction == -1)
                    {
                        minX = -40;
                        maxX = 0;
                        typeBlack = 1;
                    }
                    else
                    {
                        minX = 0;
                        maxX = 40;
                        typeBlack = 4;
                    }
                }
                else
                {
                    if (direction == -1)
                    {
                        minX = 0;
                        maxX = 40;
                        typeBlack = 2;
                    }
                    else
                    {
                        minX = -40;
                        maxX = 0;
                        typeBlack = 3;
                    }
                }
            }
            // Needs to pair with the setBlack(typeBlack, -1) call in Update, or the counters in
            // GameScript stay high and keep blocking blacks.
            gameScript.setBlack(typeBlack,1);
        }
        
        // Spawns at y = 100 when moving down (direction -1) and at y = -100 when moving up, always
        // just inside the ±101 removal limit.
        move = new Vector3(Random.Range(minX,maxX),100*-direction,0);
        transform.position = move;

        // move is reused as a unit vertical direction, so speed alone sets units per second in
        // Update.
        move=new Vector3(0, direction, 0);
    }

    // Update is called once per frame
    void Update()
    {
        transform.position =transform.position + move*speed*Time.deltaTime;
        // Only circles that leave the screen reach this point. A caught coloured circle destroys
        // itself in OnTriggerEnter2D instead.
        if(transform.position.y<-101 || transform.position.y > 101)
        {
            if(color==4)
            {
                gameScript.setBlack(typeBlack, -1);
            }
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// A black circle ends the game on contact with any collider. A coloured circle that hits a
    /// differently named object passes through with no effect.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if(color==4)
        {
            gameOver();
        }
        else
        {
            //Dependiendo del color y del objeto con el que se colisiona puntuación o game over.
            switch (color)
            {
                // Scoring compares the colour code with the other object's name, so the catching
                // objects must be named exactly Red, Blue and Yellow.
                case 0:
                    if (other.gameObject.name == "Red")
                    {
                        gameScript.setPoint();
                        Destroy(gameObject);
                        GameObject.Find("AudioObject").GetComponent<AudioScript>().playRandomSound();
                    }
                    break;
                case 1:
                    if (other.gameObject.name == "Blue")
                    {
                        gameScript.setPoint();
                        Destroy(gameObject);
                        GameObject.Find("AudioObject").GetComponent<AudioScript>().playRandomSound();
                    }
                    break;
                case 2:
                    if (other.gameObject.name == "Yellow")
                    {
                        gameScript.setPoint();
                        Destroy(gameObject);
                        GameObject.Find("AudioObject").GetComponent<AudioScript>().playRandomSound();
                    }
                    break;
            }
        }
    }

    public void gameOver()
    {
        GameObject.Find("AudioObject").GetComponent<AudioScript>().failSound();
        gameScript.gameOver();
    }
}
