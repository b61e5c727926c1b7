using System.Collections;
using UnityEngine;

/// <summary>
/// Moves the player with W/A/S/D, aims at the mouse, swings the sword with the left button and,
/// once SetSkills has run, uses the three skill slots with keys 1, 2 and 3.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public Skill[] Skills = { new Skill(), new Skill(), new Skill() };
    public float speed = 8f;

    [SerializeField] private GameObject swordPrefab;
    [SerializeField] private GameObject normalBulletPrefab;
    [SerializeField] private GameObject trackingBulletPrefab;
    [SerializeField] private GameObject notGasterBrasterPrefab;

    private GameObject mouseObject;
    private WallSizeController walls;
    private GameObject sword;
    private bool skillsSet;
    private Vector3 aimPoint;
    // Damage dealt to enemies met during a dash, 0 when not dashing.
    private float dashDamage;
    // The turn whose up points at the aim.
    private float aimAngle;

    void Start()
    {
        mouseObject = GameObject.Find("MouseObject");
        walls = GameObject.Find("Walls").GetComponent<WallSizeController>();
    }

    void Update()
    {
        Vector3 move = Vector3.zero;
        if (Input.GetKey(KeyCode.W)) move += new Vector3(0, 1);
        if (Input.GetKey(KeyCode.S)) move -= new Vector3(0, 1);
        if (Input.GetKey(KeyCode.A)) move -= new Vector3(1, 0);
        if (Input.GetKey(KeyCode.D)) move += new Vector3(1, 0);
        transform.position += move.normalized * speed * Time.deltaTime;
        // Kept inside the walls as TestEnemy keeps enemies, read each frame since the walls move.
        Vector2 inner = walls.wallSize / 2 - new Vector2(1, 1) * (walls.bold / 2 + transform.localScale.x / 2);
        transform.position = new Vector3(Mathf.Clamp(transform.position.x, walls.wallPostion.x - inner.x, walls.wallPostion.x + inner.x),
            Mathf.Clamp(transform.position.y, walls.wallPostion.y - inner.y, walls.wallPostion.y + inner.y));

        Vector3 mouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        aimPoint = new Vector3(mouse.x, mouse.y);
        mouseObject.transform.position = aimPoint;
        aimAngle = Mathf.Atan2(aimPoint.y - transform.position.y, aimPoint.x - transform.position.x) * Mathf.Rad2Deg - 90;

        if (Input.GetMouseButtonDown(0))
        {
            // A press while the sword is still out goes on with its combo.
            if (sword)
            {
                sword.GetComponentInChildren<SwordAttack>().Attack();
            }
            else
            {
                sword = Instantiate(swordPrefab, transform.position, Quaternion.Euler(0, 0, aimAngle));
            }
        }

        if (!skillsSet) return;
        if (Input.GetKeyDown(KeyCode.Alpha1)) UseSkill(Skills[0]);
        if (Input.GetKeyDown(KeyCode.Alpha2)) UseSkill(Skills[1]);
        if (Input.GetKeyDown(KeyCode.Alpha3)) UseSkill(Skills[2]);
    }

    /// <summary>
    /// Called when the run starts; before it the skill keys do nothing. Each equipped slot takes its
    /// level from the SkillFactory, which the shop raises.
    /// </summary>
    public void SetSkills()
    {
        foreach (Skill skill in Skills)
        {
            if (skill._Skill != SkillFactory.SkillKind.none) skill.Params = new SkillFactory().Create(skill._Skill).Params;
        }
        skillsSet = true;
    }

    /// <summary>
    /// Params[0] is the level, and each kind grows with it.
    /// </summary>
    private void UseSkill(Skill skill)
    {
        if (skill._Skill == SkillFactory.SkillKind.none) return;
        int level = (int)skill.Params[0];
        switch (skill._Skill)
        {
            case SkillFactory.SkillKind.NormalDash:
                StartCoroutine(Dash(level, 0));
                break;
            case SkillFactory.SkillKind.BombDash:
                StartCoroutine(Dash(level, 4 + 4 * level));
                break;
            case SkillFactory.SkillKind.ShotTrackingBullet:
                for (int i = 0; i < level; i++)
                {
                    Instantiate(trackingBulletPrefab, transform.position, Quaternion.Euler(0, 0, aimAngle + 30 * i - 15 * (level - 1)))
                        .GetComponent<TrackingBulletCon>().targetType = "Enemy";
                }
                break;
            case SkillFactory.SkillKind.ShotSteaightBullet:
                StartCoroutine(Shoot(level, "Move", 0));
                break;
            case SkillFactory.SkillKind.ShotMagic1Bullet:
                StartCoroutine(Shoot(level, "KuneKuneMove", 60));
                break;
            case SkillFactory.SkillKind.ShotFanBullet:
                for (int i = -level; i <= level; i++)
                {
                    Fire(aimAngle + 15 * i, "Move");
                }
                break;
            case SkillFactory.SkillKind.NotGasterBraster:
                Beam(0, level);
                break;
            case SkillFactory.SkillKind.DualNotGasterBraster:
                Beam(-0.75f, level);
                Beam(0.75f, level);
                break;
        }
    }

    /// <summary>
    /// Moves 2 + 2 × level toward the aim over nine frames, hurting the enemies it meets, then fires
    /// a ring of bullets.
    /// </summary>
    private IEnumerator Dash(int level, int bullets)
    {
        Vector3 direction = (aimPoint - transform.position).normalized;
        dashDamage = level;
        for (int i = 0; i < 9; i++)
        {
            transform.position += direction * ((2 + 2 * level) / 9f);
            yield return null;
        }
        dashDamage = 0;
        for (int i = 0; i < bullets; i++)
        {
            Fire(360f / bullets * i, "Move");
        }
    }

    void OnTriggerEnter2D(Collider2D collider2D)
    {
        if (dashDamage > 0 && collider2D.gameObject.GetComponent<ObjectBase>())
        {
            collider2D.gameObject.GetComponent<ObjectBase>().Hurt(dashDamage);
        }
    }

    /// <summary>
    /// A weaving bullet turns from its heading to rotateSpeed / 2 beside it and back, so it is fired
    /// rotateSpeed / 4 short of the aim for the weave to centre on it.
    /// </summary>
    private IEnumerator Shoot(int count, string moveMode, float rotateSpeed)
    {
        for (int i = 0; i < count; i++)
        {
            Fire(aimAngle - rotateSpeed / 4, moveMode).rotateSpeed = rotateSpeed;
            yield return new WaitForSeconds(0.1f);
        }
    }

    private NormalBullet Fire(float angle, string moveMode)
    {
        NormalBullet bullet = Instantiate(normalBulletPrefab, transform.position, Quaternion.Euler(0, 0, angle)).GetComponent<NormalBullet>();
        bullet.targetType = "Enemy";
        bullet.MoveMode = moveMode;
        bullet.waitTime = 0;
        return bullet;
    }

    private void Beam(float side, int level)
    {
        NotGasterBraster beam = Instantiate(notGasterBrasterPrefab, transform.position, Quaternion.Euler(0, 0, aimAngle)).GetComponent<NotGasterBraster>();
        beam.transform.Translate(side, 0, 0);
        beam.targetType = "Enemy";
        beam.damage = level;
    }
}
