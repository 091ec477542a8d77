using UnityEngine;

/// <summary>
/// The player script that GameManager.player names.
/// </summary>
public class Player : MonoBehaviour
{
}
