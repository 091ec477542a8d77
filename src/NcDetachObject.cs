/*
 * Component that keeps a linked object and forwards runtime effect-speed changes to it.
 */
using UnityEngine;

[AddComponentMenu("NCDetachObject")]
public class NcDetachObject : NcEffectBehaviour
{
    public GameObject m_LinkGameObject;

    public static void	Create( GameObject parentObj, GameObject linkObject )
    {
        NcDetachObject c	= parentObj.AddComponent<NcDetachObject>();
        c.m_LinkGameObject	= linkObject;
    }

    public override void	OnUpdateEffectSpeed( float fSpeedRate, bool bRuntime )
    {
        // Speed changes outside runtime are ignored.
        if ( bRuntime )
        {
            AdjustSpeedRuntime( m_LinkGameObject, fSpeedRate );
        }
    }
}
