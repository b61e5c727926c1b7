/*
 * Runs a skill shop made of UI tiles, one UISkillItem per skill, under a UISkills parent that
 * sends unlock calls to the tile for a given kind. Each tile reads the saved skill list, indexed
 * by the kind's integer value minus one, to choose its grey level, its price label and how many
 * level marks to light. When the player stands within two units on both axes, Space equips or
 * unequips an unlocked skill in one of the player's three slots. Left Shift buys either the unlock
 * or a level. Every purchase rewrites the whole save and then refreshes the cash label found three
 * parents up.
 */
using UnityEngine;
using UnityEngine.UIElements;

public class UISkillItem : MonoBehaviour
{
    /// <summary>
    /// The save list is indexed as (int)skill - 1, so the order of kinds in the save arrays built
    /// below must match the kinds' integer values.
    /// </summary>
    [SerializeField] SkillFactory.SkillKind skill;
    /// <summary>
    /// Found by name in Start and read every frame in Update, so a scene without an object named
    /// Player makes Update throw.
    /// </summary>
    GameObject pl;
    /// <summary>
    /// Set in the inspector or by Unlocked; Start and Update read it, and a bought unlock changes
    /// it only through the parent's attach call.
    /// </summary>
    public bool unlocked=false;
    public AudioSource failedSound;
    /// <summary>
    /// Compared with the saved cash and subtracted on each purchase, for the unlock and for every
    /// level alike.
    /// </summary>
    public float price;
    /// <summary>
    /// The Image's grey value encodes the tile's state: 0.2 is locked, 1 is unlocked and not
    /// equipped, and 0.5 (set in Update) is equipped.
    /// </summary>
    void Start()
    {
        if (!unlocked)
        {
            GetComponent<UnityEngine.UI.Image>().color = Color.HSVToRGB(0, 0, 0.2f);
            transform.GetChild(0).gameObject.SetActive(true);
            transform.GetChild(1).gameObject.SetActive(true);
            transform.GetChild(2).gameObject.SetActive(true);
            // Child 2 is the price label; it is hidden again once the skill is unlocked.
            transform.GetChild(2).GetComponent<TMPro.TextMeshProUGUI>().text =price.ToString();
            // Child 3 onward are level marks; this loop lights strengthenLevel - 1 of them, e.g.
            // level 3 lights children 3 and 4.
            for (int i = 3; i < new SaveManager().Load().skillData[(int)skill-1].strengthenLevel + 2; i++)
            {
                Debug.Log(i);
                transform.GetChild(i).gameObject.SetActive(true);
            }
        }
        else
        {
            GetComponent<UnityEngine.UI.Image>().color = Color.HSVToRGB(0, 0, 1f);
            transform.GetChild(0).gameObject.SetActive(false);
            transform.GetChild(1).gameObject.SetActive(false);
            transform.GetChild(2).gameObject.SetActive(false);
        }
        pl = GameObject.Find("Player");
        Debug.Log(new SaveManager().Load().skillData.Length.ToString() + "," + skill.ToString() + "," + ((int)skill - 1).ToString());
        Debug.Log(new SaveManager().Load().skillData[(int)skill-1].strengthenLevel);
        // This runs for locked and unlocked items alike, lighting the level marks, children 3 to
        // strengthenLevel + 2, as raising a level does; child 2, the price, stays as set above.
        for (int i =3;i< new SaveManager().Load().skillData[(int)skill-1].strengthenLevel+3; i++)
        {
            Debug.Log(i);
            transform.GetChild(i).gameObject.SetActive(true);
        }
    }
    // Update is called once per frame
    void Update()
    {
        // Each axis is checked separately, so the reach is a 4 by 4 square around the tile rather
        // than a circle; offsets of 2 and 2 still count.
        if (Input.GetKeyDown(KeyCode.Space) && Mathf.Abs(transform.position.x- pl.transform.position.x) <=2 && Mathf.Abs(transform.position.y - pl.transform.position.y) <= 2)
        {
            if (unlocked == true)
            {
                PlayerController player = pl.GetComponent<PlayerController>();
                // Stays -1 if the skill sits in none of the three slots; if it sits in more than
                // one, the last match wins.
                int sameIndex = -1;
                for (int i = 0; i < 3; i++)
                {
                    if (player.Skills[i]._Skill == skill) sameIndex = i;
                }
                // Equipping puts the skill in the first empty slot; if all three slots are full,
                // nothing changes, not even the colour.
                if (sameIndex == -1)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        if (player.Skills[i]._Skill == SkillFactory.SkillKind.none)
                        {
                            GetComponent<UnityEngine.UI.Image>().color = Color.HSVToRGB(0, 0, 0.5f);
                            player.Skills[i]._Skill = skill;
                            // The player's parameter is the saved level plus one, the same scale
                            // the Shift branch reads from the factory; level 2 gives 3.
                            player.Skills[i].Params = new float[] { new SaveManager().Load().skillData[(int)skill - 1].strengthenLevel + 1f };
                            break;
                        }
                    }
                }
                else
                {
                    // Unequipping restores full brightness and frees the slot for another skill.
                    GetComponent<UnityEngine.UI.Image>().color = Color.HSVToRGB(0, 0, 1f);
                    player.Skills[sameIndex]._Skill = SkillFactory.SkillKind.none;
                }
            }
            else
            {
                failedSound.Play();
            }
        }
        if (Input.GetKeyDown(KeyCode.LeftShift) && Mathf.Abs(transform.position.x - pl.transform.position.x) <= 2 && Mathf.Abs(transform.position.y - pl.transform.position.y) <= 2)
        {
            if(unlocked==true)
            {
                // A level can be bought only while the parameter is at most 3 and the cash covers
                // the price, so the highest parameter reachable here is 4, a saved level of 3. Any
                // other case plays failedSound.
                if (new SkillFactory().Create(skill).Params[0] <= 3&&new SaveManager().Load().cash>=price)
                {
                    // The next lines read Create(skill).Params[0] again. If it reads 3 after this
                    // step, child 4 lights and level 2 is saved, matching marks 3 to level + 2.
                    new SkillFactory().Create(skill).Params[0] += 1;
                    transform.GetChild((int)new SkillFactory().Create(skill).Params[0]+1).gameObject.SetActive(true);
                    // All eight entries are rebuilt rather than one. Each enabled flag comes from
                    // the current save and each level from that kind's factory parameter minus
                    // one, so the array order must keep matching the (int)skill - 1 indexing.
                    new SaveManager().Save(new SaveData(new SaveManager().Load().cash-price,
                        new SkillItem[] {
                            new SkillItem(SkillFactory.SkillKind.NormalDash, new SaveManager().Load().skillData[0].enabled, (int)new SkillFactory().Create(SkillFactory.SkillKind.NormalDash).Params[0] - 1),
                            new SkillItem(SkillFactory.SkillKind.BombDash, new SaveManager().Load().skillData[1].enabled, (int)new SkillFactory().Create(SkillFactory.SkillKind.BombDash).Params[0] - 1),
                            new SkillItem(SkillFactory.SkillKind.ShotTrackingBullet, new SaveManager().Load().skillData[2].enabled, (int)new SkillFactory().Create(SkillFactory.SkillKind.ShotTrackingBullet).Params[0] - 1),
                            new SkillItem(SkillFactory.SkillKind.ShotSteaightBullet, new SaveManager().Load().skillData[3].enabled, (int)new SkillFactory().Create(SkillFactory.SkillKind.ShotSteaightBullet).Params[0] - 1),
                            new SkillItem(SkillFactory.SkillKind.ShotMagic1Bullet, new SaveManager().Load().skillData[4].enabled, (int)new SkillFactory().Create(SkillFactory.SkillKind.ShotMagic1Bullet).Params[0] - 1),
                            new SkillItem(SkillFactory.SkillKind.ShotFanBullet, new SaveManager().Load().skillData[5].enabled, (int)new SkillFactory().Create(SkillFactory.SkillKind.ShotFanBullet).Params[0] - 1),
                            new SkillItem(SkillFactory.SkillKind.NotGasterBraster, new SaveManager().Load().skillData[6].enabled, (int)new SkillFactory().Create(SkillFactory.SkillKind.NotGasterBraster).Params[0] - 1),
                            new SkillItem(SkillFactory.SkillKind.DualNotGasterBraster, new SaveManager().Load().skillData[7].enabled, (int)new SkillFactory().Create(SkillFactory.SkillKind.DualNotGasterBraster).Params[0] - 1)
                        }));
                    // Cash is loaded again after saving, so the label shows the value just
                    // written.
                    transform.parent.parent.parent.gameObject.GetComponent<UI>().Cash.text=new SaveManager().Load().cash.ToString();
                }
                else
                {
                    failedSound.Play();
                }
            }
            else
            {
                // Buying an unlock without enough cash does nothing, and no failedSound plays.
                if(new SaveManager().Load().cash>=price)
                {
                    // The tile is unlocked through the parent's dispatcher before the save is
                    // written, so the level marks that Unlocked lights come from the previous
                    // save.
                    transform.parent.gameObject.GetComponent<UISkills>().attach(skill, 1, 0);
                    // Each level is stored as the factory parameter minus one, as when raising a level.
                    SkillItem[] items =
                        new SkillItem[]
                        {
                            //各スキルのオブジェクトを作る
                            new SkillItem(SkillFactory.SkillKind.NormalDash, new SaveManager().Load().skillData[0].enabled, (int)new SkillFactory().Create(SkillFactory.SkillKind.NormalDash).Params[0] - 1),
                            new SkillItem(SkillFactory.SkillKind.BombDash, new SaveManager().Load().skillData[1].enabled, (int)new SkillFactory().Create(SkillFactory.SkillKind.BombDash).Params[0] - 1),
                            new SkillItem(SkillFactory.SkillKind.ShotTrackingBullet, new SaveManager().Load().skillData[2].enabled, (int)new SkillFactory().Create(SkillFactory.SkillKind.ShotTrackingBullet).Params[0] - 1),
                            new SkillItem(SkillFactory.SkillKind.ShotSteaightBullet, new SaveManager().Load().skillData[3].enabled, (int)new SkillFactory().Create(SkillFactory.SkillKind.ShotSteaightBullet).Params[0] - 1),
                            new SkillItem(SkillFactory.SkillKind.ShotMagic1Bullet, new SaveManager().Load().skillData[4].enabled, (int)new SkillFactory().Create(SkillFactory.SkillKind.ShotMagic1Bullet).Params[0] - 1),
                            new SkillItem(SkillFactory.SkillKind.ShotFanBullet, new SaveManager().Load().skillData[5].enabled, (int)new SkillFactory().Create(SkillFactory.SkillKind.ShotFanBullet).Params[0] - 1),
                            new SkillItem(SkillFactory.SkillKind.NotGasterBraster, new SaveManager().Load().skillData[6].enabled, (int)new SkillFactory().Create(SkillFactory.SkillKind.NotGasterBraster).Params[0] - 1),
                            new SkillItem(SkillFactory.SkillKind.DualNotGasterBraster, new SaveManager().Load().skillData[7].enabled, (int)new SkillFactory().Create(SkillFactory.SkillKind.DualNotGasterBraster).Params[0] - 1)
                        };
                    // Only this skill's enabled flag changes, to 1, the one value attach treats as
                    // unlocked.
                    items[(int)skill - 1].enabled = 1;
                    new SaveManager().Save(new SaveData(new SaveManager().Load().cash-price, items));
                    transform.parent.parent.parent.gameObject.GetComponent<UI>().Cash.text=new SaveManager().Load().cash.ToString();
                    GetComponent<UnityEngine.UI.Image>().color = Color.HSVToRGB(0, 0, 1f);
                }
                
            }
        }
    }
    /// <summary>
    /// Switching to locked shows the overlay children and the price but does not switch off level
    /// marks lit earlier; switching to unlocked lights marks from the saved level.
    /// </summary>
    public void Unlocked(bool unlock,int strengthen)
    {
        unlocked = unlock;
        if (!unlocked)
        {
            GetComponent<UnityEngine.UI.Image>().color = Color.HSVToRGB(0, 0, 0.2f);
            transform.GetChild(0).gameObject.SetActive(true);
            transform.GetChild(1).gameObject.SetActive(true);
            transform.GetChild(2).gameObject.SetActive(true);
            transform.GetChild(2).GetComponent<TMPro.TextMeshProUGUI>().text = price.ToString();
        }
        else
        {
            GetComponent<UnityEngine.UI.Image>().color = Color.HSVToRGB(0, 0, 1f);
            transform.GetChild(0).gameObject.SetActive(false);
            transform.GetChild(1).gameObject.SetActive(false);
            transform.GetChild(2).gameObject.SetActive(false);
            // Level marks are children 3 to strengthenLevel + 2, after the hidden price in child 2.
            for (int i = 3; i < new SaveManager().Load().skillData[(int)skill - 1].strengthenLevel + 3; i++)
            {
                Debug.Log(i);
                transform.GetChild(i).gameObject.SetActive(true);
            }
        }
    }

}
/// <summary>
/// Holds one tile per skill kind, assigned in the inspector, so other code can unlock a tile by its
/// kind.
/// </summary>
public class UISkills : MonoBehaviour
{
    [SerializeField]public UISkillItem NormalDash;
    [SerializeField] public UISkillItem BombDash;
    [SerializeField] public UISkillItem ShotTrackingBullet;
    [SerializeField] public UISkillItem ShotStreaightBullet;
    [SerializeField] public UISkillItem ShotMagicBullet;
    [SerializeField] public UISkillItem ShotFanBullet;
    [SerializeField] public UISkillItem NotGasterBraster;
    [SerializeField] public UISkillItem DualNotGasterBraster;

    /// <summary>
    /// Only enabled equal to 1 counts as unlocked. Kinds with no case here, such as none, are
    /// ignored.
    /// </summary>
    public void attach(SkillFactory.SkillKind kind,int enabled,int strengthen)
    {
        switch (kind)
        {
            case (SkillFactory.SkillKind.NormalDash):
                NormalDash.Unlocked(enabled==1, strengthen);
                break;
            case (SkillFactory.SkillKind.BombDash):
                BombDash.Unlocked(enabled==1, strengthen);
                break;
            case (SkillFactory.SkillKind.ShotTrackingBullet):
                ShotTrackingBullet.Unlocked(enabled==1, strengthen);
                break;
            case (SkillFactory.SkillKind.ShotSteaightBullet):
                ShotStreaightBullet.Unlocked(enabled==1, strengthen);
                break;
            case (SkillFactory.SkillKind.ShotMagic1Bullet):
                ShotMagicBullet.Unlocked(enabled==1, strengthen);
                break;
            case (SkillFactory.SkillKind.ShotFanBullet):
                ShotFanBullet.Unlocked(enabled==1, strengthen);
                break;
            case (SkillFactory.SkillKind.NotGasterBraster):
                NotGasterBraster.Unlocked(enabled==1, strengthen);
                break;
            case (SkillFactory.SkillKind.DualNotGasterBraster):
                DualNotGasterBraster.Unlocked(enabled==1, strengthen);
                break;
        }
    }
}
