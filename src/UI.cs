/*
 * Holds the HUD texts, progress bar and screen CanvasGroups that GameBase fills in.
 */
using UnityEngine;
using TMPro;

public class UI : MonoBehaviour
{
    public TextMeshProUGUI Timer;
    public TextMeshProUGUI Cash;

    public RectTransform ProgFArea;
    public RectTransform ProgFill;

    public TextMeshProUGUI scoreTex;
    public TextMeshProUGUI resultScoreTex;

    public CanvasGroup SS;
    public CanvasGroup InGame;
    public CanvasGroup InGameS;

    // Start is called before the first frame update
    void Start()
    {
    }

    public void SetTimerText(string text)
    {
        Timer.text = text;
    }

    public void SetProgBar(float prog)
    {
        // Moves the fill's left edge in by width times prog: 0.25 on a 400-wide area gives 100.
        ProgFill.offsetMin = new Vector2(ProgFArea.rect.width * prog, 0);
    }
}
