using UnityEngine;

/// <summary>
/// Component on the main camera; the game switches it on while a level is played and off when the
/// player dies, wins or leaves.
/// </summary>
public class TRadarArrows : MonoBehaviour
{
}
