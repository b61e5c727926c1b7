/*
 * Flies a homing bullet forward at a fixed rate while steering toward a chosen target. Each frame,
 * Update picks a target if it has none, preferring the nearest Enemy-tagged object and falling
 * back to an object named MouseObject. After 0.25 seconds it also turns toward that target. The
 * bullet is colored by targetType, removed after 5 seconds, and destroyed on its first hit.
 */
using UnityEngine;

public class TrackingBulletCon : MonoBehaviour
{
    public GameObject targetObject = null;
    public float movespeed = 0.05f;
    public float rotateSpeed = 100;

    private GameObject[] TargetObjects;
    private float timeSinceInstantiate;

    public string targetType;
    [SerializeField]
    private Color32 enemyColor;
    [SerializeField]
    private Color32 playerColor;

    void Start()
    {
        Destroy(gameObject, 5f);
        if (targetType == "Player")
        {
            gameObject.GetComponent<SpriteRenderer>().color = enemyColor;
        }
        if (targetType == "Enemy")
        {
            gameObject.GetComponent<SpriteRenderer>().color = playerColor;
        }
    }

    void Update()
    {
        timeSinceInstantiate += Time.deltaTime;
        // A destroyed target compares equal to null here, so the search reruns once it is gone.
        if (targetObject == null)
        {
            TargetObjects = GameObject.FindGameObjectsWithTag("Enemy");
            if(TargetObjects.Length != 0)
            {
                GameObject nearestTargetObject = TargetObjects[0];
                for (int i = 0; i <= TargetObjects.Length - 1; i++)
                {
                    // Strict less-than keeps the earlier object on ties.
                    if (Vector2.Distance(this.transform.position, TargetObjects[i].transform.position) < Vector2.Distance(this.transform.position, nearestTargetObject.transform.position))
                    {
                        nearestTargetObject = TargetObjects[i];
                    }
                }
                targetObject = nearestTargetObject;
            }
            else
            {
                targetObject = GameObject.Find("MouseObject");
            }
        }
        else
        {
            if (timeSinceInstantiate >= 0.25f)
            {
                //P2PvectorよりP1VectorA計算...目標から見たself角度
                // 回転前のxy方向ベクトル単位変換計算
                Vector3 myPos = this.transform.position;
                Vector3 targetPos = targetObject.transform.position;

                float myAngle = (this.transform.localEulerAngles.z - 90) * Mathf.Deg2Rad; // 度数法→弧度法

                Vector2 myDirection = new Vector2(Mathf.Cos(myAngle), Mathf.Sin(myAngle));

                var angleToTarget = Vector2.SignedAngle(myDirection, (myPos - targetPos).normalized);

                // Clamping makes any error beyond 1 degree turn at the full rotateSpeed, 100
                // degrees per second by default, while smaller errors turn proportionally slower.
                // A positive angle rotates counterclockwise, which shrinks it.
                this.transform.Rotate(0f, 0f, Mathf.Clamp(angleToTarget, -1f, 1f) * rotateSpeed * Time.deltaTime);
            }
        }

        // The default movespeed of 0.05 times 500 gives 25 units per second along local up.
        transform.Translate(0, movespeed * Time.deltaTime * 500, 0);
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        if (targetObject)
        {
            Gizmos.DrawLine(this.transform.position, targetObject.transform.position);
        }
    }

    void OnTriggerEnter2D(Collider2D collider2D)
    {
        if (collider2D.gameObject.GetComponent<ObjectBase>() 
            && collider2D.transform.parent.gameObject.CompareTag("Enemy"))
        {
            collider2D.gameObject.GetComponent<ObjectBase>().Hurt(0.5f);
            Destroy(this.gameObject);
        }
    }
}
