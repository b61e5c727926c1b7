using UnityEngine;

/// <summary>
/// Holds a frame size but has no behaviour yet.
/// </summary>
public class FrameSizeKeeper : MonoBehaviour
{
    Vector2 frameSize;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
