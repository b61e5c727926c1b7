using UnityEngine;

public class DEMO : PhaseBase//親>>継承元,各フェーズの完全な雛形として使ってもええかもわからん
{
    protected override void _Start()
    {
        // Hue in degrees, saturation and value in percent, each scaled to the 0 to 1 that HSVToRGB
        // takes.
        ApplyEnvironment(new GameBase.Environments(Color.HSVToRGB(180 / 360f, 16 / 100f, 100 / 100f), Color.HSVToRGB(210 / 360f, 10 / 100f, 8 / 100f)), 1f);
    }
    protected override void _Update()
    {

    }
    protected override System.Collections.IEnumerator Main()
    {
        // The main sequence logs once, waits one second, then logs again.
        Debug.Log("a");
        yield return new WaitForSeconds(1f);
        Debug.Log("i");
    }
    protected override void _End()
    {

    }
}
