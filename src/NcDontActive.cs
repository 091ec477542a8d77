/*
 * Destroys its own game object as soon as the component awakes.
 */
using UnityEngine;

[AddComponentMenu("NCUtility/NcDontActive")]
public class NcDontActive : NcEffectBehaviour
{
    void Awake()
    {
        GameObject.Destroy(gameObject);
    }

    void OnEnable()
    {
    }
}
