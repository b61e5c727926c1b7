using UnityEngine;

/// <summary>
/// The ring around the player's start; cycleMeter fills while the player stands in it.
/// </summary>
public class PlayerUI : MonoBehaviour
{
    public ArcBuilder cycleMeter;
}
