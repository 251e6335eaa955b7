using UnityEngine;

public class CameraSize : MonoBehaviour
{
    public float fWidth = 9.0f;

    // Start is called before the first frame update
    void Start()
    {
        // Calculate a distance so a Plane (Quad?) of size h (height) x fWidth fills the screen.
        float h = fWidth * Screen.height / Screen.width;
        // For example, fWidth 9 on a 1080x1920 screen gives h = 16. With a 60° field of view,
        // distance is about 13.9.
        float distance = h / (2.0f * Mathf.Tan(0.5f * Camera.main.fieldOfView * Mathf.Deg2Rad));

        // Update camera position
        Vector3 pos = Camera.main.transform.position;
        pos.z = -distance;
        transform.position = pos;
    }
}
