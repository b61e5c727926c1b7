/*
 * Runs the menu scene. On Start it writes a default save if none exists, then spawns the fade
 * prefab to clear from black over 0.5 seconds. OnClickStart starts runfade once; after one second,
 * runfade spawns a fade that darkens, loads scene and clears.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
public class MenuScene : MonoBehaviour
{

    public GameObject fade;

    public string scene;

    bool loading=false;
    // Start is called before the first frame update
    void Start()
    {
        // This path must match the one SaveManager reads and writes.
        if (!File.Exists(Application.persistentDataPath + "/.savedata.json"))
        {


            // The default save has zero cash. NormalDash and ShotSteaightBullet are set to 1, and
            // the six other skills are set to 0.
            SaveManager saveManager = new SaveManager();
            saveManager.Save(new SaveData
            (
                0f, new SkillItem[]
                {
                    new SkillItem(SkillFactory.SkillKind.NormalDash,1),
                    new SkillItem(SkillFactory.SkillKind.BombDash,0),
                    new SkillItem(SkillFactory.SkillKind.ShotTrackingBullet,0),
                    new SkillItem(SkillFactory.SkillKind.ShotSteaightBullet,1),
                    new SkillItem(SkillFactory.SkillKind.ShotMagic1Bullet,0),
                    new SkillItem(SkillFactory.SkillKind.ShotFanBullet,0),
                    new SkillItem(SkillFactory.SkillKind.NotGasterBraster,0),
                    new SkillItem(SkillFactory.SkillKind.DualNotGasterBraster,0)

                }
            ));

        }
        GameObject fadein = Instantiate(fade);
        fadein.GetComponent<FadeManager>().fadeStart(0f, 0.5f);
    }
    
    public void OnClickStart()
    {
        if (!loading)
        {
            StartCoroutine(runfade());
            // loading is set at once and never reset, so further clicks start no second coroutine.
            loading = true;
        }
    }

    IEnumerator runfade()
    {
        yield return new WaitForSeconds(1.0f);
        GameObject fadeout = Instantiate(fade);
        fadeout.GetComponent<FadeManager>().fadeStart(0.5f,0.5f,scene);
    }
}
