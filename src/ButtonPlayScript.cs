using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonPlayScript : MonoBehaviour
{

    private float miliSeconds;
    private float frequency = 25;
    private bool grow;
    private RectTransform rt;

    public void LoadScene()
    {
        SceneManager.LoadScene("Game");
    }

    // Update is called once per frame
    void Update()
    {
        //Llamadas a actualizar la posciión con el crecimiento del botón y sale de la aplicación pulsando back button.
        growAnimation();
        // Escape also fires for the Android back button, so back quits from this screen.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    //Animación del botón de play de crecimiento para llamar la atención
    public void growAnimation()
    {
        // Every 25 ms the button steps 10 units toward 600 or 400 wide and turns at either end.
        // For example, 400 to 600 takes 20 steps, about 0.5 s.
        miliSeconds += Time.deltaTime * 1000;
        if (miliSeconds >= frequency)
        {
            miliSeconds = 0;

            rt = (RectTransform)gameObject.transform;

            float sWidth = rt.rect.width;

            if (grow)
            {
                if (sWidth < 600)
                {
                    rt.sizeDelta += new Vector2(10, 10);
                }
                else
                    grow = false;
            }
            else
            {
                if (sWidth > 400)
                {
                    rt.sizeDelta += new Vector2(-10, -10);
                }
                else
                    grow = true;
            }
        }
    }
}
