using UnityEngine;

public class Player : MonoBehaviour
{
    public float health = 10;

    /// <summary>
    /// A negative DMG gives health back; the phases use that to restore it.
    /// </summary>
    public void Hurt(float DMG)
    {
        health -= DMG;
    }

    /// <summary>
    /// An enemy's body, its hurt trigger, does its ObjectBase's damage to the player it touches.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collider2D)
    {
        if (collider2D.gameObject.GetComponent<ObjectBase>())
        {
            Hurt(collider2D.gameObject.GetComponent<ObjectBase>().damage);
        }
    }
}
