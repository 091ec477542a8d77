using UnityEngine;

/// <summary>
/// The buttons bar that BaseMenu.baseButtonsMenu names.
/// </summary>
public class BaseButtonsMenu : MonoBehaviour
{
}
