/*
 * Letterboxes or pillarboxes the Camera on this GameObject so its view keeps the aspectVec ratio.
 * FixedUpdate compares the screen size with the cached screensize, and only recomputes and centres
 * the viewport rect when the size has changed.
 */
using UnityEngine;

public class AspectKeeper : MonoBehaviour
{
    [SerializeField]
    public Vector2 aspectVec;

    private Camera targetCamera;
    /// <summary>
    /// Starts as {0,0}, so the first FixedUpdate applies the rect.
    /// </summary>
    private int[] screensize=new int[2];
    // Start is called before the first frame update
    void Start()
    {
        targetCamera = this.gameObject.GetComponent<Camera>();
    }

    void FixedUpdate()
    {
        if (screensize[0] != Screen.width || screensize[1] != Screen.height)
        {
            Debug.Log("ChangeWindowsize: " + Screen.width.ToString() + "," + Screen.height.ToString()+"\nold: "+screensize[0].ToString() + "," + screensize[1].ToString());
            screensize[0] = Screen.width;
            screensize[1] = Screen.height;
            var windowAspect = (float)Screen.width / (float)Screen.height;
            var scaleheight = aspectVec.x/aspectVec.y / windowAspect;

            Rect rect = new Rect(0, 0, 1, 1);

            // For example, with 16:9 in a 1920x1200 window, scaleheight is 1.11, giving height 0.9
            // and y 0.05. In a 2560x1080 window it is 0.75, giving width 0.75 and x 0.125.
            if (scaleheight < 1.0f)
            {
                rect.width = scaleheight;
                rect.x = (1.0f - rect.width) * 0.5f;
            }
            else
            {
                rect.height = 1.0f / scaleheight;
                rect.y = (1.0f - rect.height) * 0.5f;
            }
            targetCamera.rect = rect;
        }
    }
}
