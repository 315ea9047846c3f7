/*
 * Adds nothing beyond an empty constructor; its behaviour comes from CguiAe.
 */
using UnityEngine;

public class CguiEvStopwatch : CguiAe
{
    public CguiEvStopwatch()
    {
    }
}
