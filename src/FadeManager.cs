/*
 * Darkens a child Image with a black overlay and clears it again, optionally loading a scene at
 * full black. fadeStart must run first: it keeps the object across scene loads and sets
 * FadeSwitch. Update then raises alpha, loads sceneName, lowers alpha and destroys the GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class FadeManager : MonoBehaviour
{
    /// <summary>
    /// null means idle, true means fading to black, and false means fading back to clear.
    /// </summary>
    private bool? FadeSwitch;
    private float alpha;
    private float fadeInTime = 1f;
    private float fadeOutTime = 1f;
    private string sceneName;


    public void fadeStart(float fadeout,float fadein, string sceneN = "")
    {
        DontDestroyOnLoad(this);//このオブジェクトが消されんように
        FadeSwitch = true;

        fadeOutTime = fadeout;
        fadeInTime = fadein;
        sceneName = sceneN;


    }
    private void Update()
    {
        if (FadeSwitch == true)
        {
            // With fadeOutTime 0, as MenuScene passes, the division gives infinity, so the screen
            // is black on the first frame.
            alpha += Time.deltaTime / fadeOutTime; //かかる時間で割ることによって舐めらかな効果
            if (alpha >= 1f)
            {
                alpha = 1f;
                // An empty sceneName skips loading and goes straight to fading back in.
                if (!(sceneName == ""))
                {
                    SceneManager.LoadScene(sceneName);
                }

                FadeSwitch = false;
            }
            GetComponentInChildren<Image>().color = new Color(0, 0, 0, alpha);
        }
        else if (FadeSwitch == false)
        {
            alpha -= Time.deltaTime / fadeInTime;

            if (alpha <= 0f)
            {
                FadeSwitch = null;
                alpha = 0f;
                Destroy(this.gameObject);
            }
            GetComponentInChildren<Image>().color = new Color(0, 0, 0, alpha);
        }
    }
}
