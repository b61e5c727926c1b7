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
}
