/*
 * Singleton with no state; its Init override does nothing.
 */
using Engine;
using UnityEngine;

public class ControlManager : Util.Singleton<ControlManager>
{
    protected override void Init() { }
}
