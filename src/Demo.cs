using UnityEngine;

public class DEMO : PhaseBase//親>>継承元,各フェーズの完全な雛形として使ってもええかもわからん
{
    protected override void _Start()
    {
        // The colour arguments are passed as is to HSVToRGB, which expects values from 0 to 1.
        ApplyEnvironment(new GameBase.Environments(Color.HSVToRGB(180, 16, 100), Color.HSVToRGB(210, 10, 8)), 1f);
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
