/*
 * Places the coloured catcher objects rojo, amarillo and azul on a circle of radius 33 around the
 * origin, and rotates them together while exactly one touch is held. The touch side sets the
 * direction: the right half turns them one way, the left half the other. The speed builds up while
 * the touch stays held.
 */
using UnityEngine;

public class MoveScript : MonoBehaviour
{

    private float miliSecondsCount;
    private float _angle;
    private Vector2 offset;
    public GameObject rojo;
    public GameObject azul;
    public GameObject verde;
    public GameObject amarillo;
    private bool right;
    private float frequency = 100;
    private float RotateSpeed = 2;
    private float Radius = 33;

    public void Start()
    {
        // Uses x = sin and y = cos, so an angle of 0 is straight up, (0, 33), and a growing angle
        // moves the object toward the right.
        offset = new Vector2(Mathf.Sin(_angle), Mathf.Cos(_angle)) * Radius;
        rojo.transform.position = offset;

        _angle += 2.094666F;
        offset = new Vector2(Mathf.Sin(_angle), Mathf.Cos(_angle)) * Radius;
        amarillo.transform.position = offset;

        _angle += 2.094666F;
        offset = new Vector2(Mathf.Sin(_angle), Mathf.Cos(_angle)) * Radius;
        azul.transform.position = offset;

        // Subtracting 4.189333 undoes the two steps above, leaving _angle at about rojo's angle
        // for the next call.
        _angle -= 4.189333F;
    }

    void FixedUpdate()
    {
        //Movimiento por involución del ángulo respecto el tiempo en los tres objetos de tipo triángulo.
        if (Input.touchCount == 1)
        {
            var touch0 = Input.touches[0];
            // A touch exactly on the centre line moves nothing, and the speed keeps its current
            // value.
            if (touch0.position.x != (Screen.width / 2))
            {
                // Switching sides resets the speed to 2, so each direction starts slowly.
                if (touch0.position.x > (Screen.width / 2) && !right)
                {
                    right = true;
                    RotateSpeed = 2;
                }
                else if (touch0.position.x < (Screen.width / 2) && right)
                {
                    right = false;
                    RotateSpeed = 2;
                }
                //Pequeña involución de la velocidad respecto los PPS (puntos por segundo)
                miliSecondsCount += Time.deltaTime * 1000;
                // Adds 0.2 every 100 ms while the speed is under 4, so it goes from 2 to about 4
                // after roughly one second of holding.
                if (miliSecondsCount >= frequency && RotateSpeed < 4)
                {
                    RotateSpeed += 0.2F;
                    miliSecondsCount = 0;
                }

                // Only rojo's angle advances here. amarillo and azul are then placed at fixed
                // offsets from it, so the three keep their spacing.
                _angle += RotateSpeed * Time.deltaTime * ((touch0.position.x > Screen.width / 2) ? 1 : -1);
                offset = new Vector2(Mathf.Sin(_angle), Mathf.Cos(_angle)) * Radius;
                rojo.transform.position = offset;

                _angle += 2.094666F;
                offset = new Vector2(Mathf.Sin(_angle), Mathf.Cos(_angle)) * Radius;
                amarillo.transform.position = offset;

                _angle += 2.094666F;
                offset = new Vector2(Mathf.Sin(_angle), Mathf.Cos(_angle)) * Radius;
                azul.transform.position = offset;

                _angle -= 4.189333F;
            }
        }
        else
        {
            RotateSpeed = 2;
        }
    }
}
