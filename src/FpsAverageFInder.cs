using UnityEngine;

public class FpsAverageFInder : MonoBehaviour
{
    private float fpsAvarage;
    private float deltaTimeAvarage;
    // Start is called before the first frame update
    void Start()
    {
        fpsAvarage = 1 / Time.deltaTime;
    }

    // Update is called once per frame
    void Update()
    {
        // Each frame takes half the weight, so this follows recent frames rather than giving a
        // true mean.
        fpsAvarage = (fpsAvarage + 1 / Time.deltaTime) / 2;
        Debug.Log("Fps Avarage is " + fpsAvarage.ToString());
    }
}
