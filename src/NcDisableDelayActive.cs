/*
 * Empty component registered under the NCUtility add-component menu.
 */
using UnityEngine;

[AddComponentMenu("NCUtility/NcDisableDelayActive")]
public class NcDisableDelayActive : MonoBehaviour
{
}
