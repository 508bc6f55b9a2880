/*
 * Keeps a box filling the camera's view at a fixed depth. Start sizes ImageBox once to the
 * world-space width and height of the screen rectangle at Distance units from the camera. Update
 * then re-centres the box on the view every frame and turns it with the camera.
 */
using UnityEngine;

public class BackgroundImage : MonoBehaviour
{

    private const float Distance = 500;
    public GameObject ImageBox;


    public void Start()
    {
        // Get corners of screen
        Vector3[,] corners = new Vector3[2, 2];
        for (int y = 0; y < 2; y++)
        {
            for (int x = 0; x < 2; x++)
            {
                corners[x, y] = ScreenToWorld(x, y);
            }
        }

        // Horizontal
        // 0     - 1
        // 2	 - 3

        // Vertical
        // 0	- 2    
        // 1	- 3
        float horiDistance = Vector3.Distance(corners[0, 0], corners[1, 0]);
        float vertDistance = Vector3.Distance(corners[0, 0], corners[0, 1]);
        ImageBox.transform.localScale = new Vector3(horiDistance, vertDistance, 1);
    }

    public void Update()
    {
        // Back box
        Vector3 mid = ScreenToWorld(.5f, .5f);

        ImageBox.transform.position = mid;
        ImageBox.transform.rotation = camera.transform.rotation;
        ImageBox.transform.Rotate(0, 180, 0);
    }

    private Vector3 ScreenToWorld(float x, float y)
    {
        // x and y are fractions of the screen size, so (0.5, 0.5) is the centre and (1, 0) is the
        // bottom-right corner.
        Vector3 screenPos = new Vector3(Screen.width * x, Screen.height * y, Distance);
        return camera.ScreenToWorldPoint(screenPos);
    }
}
