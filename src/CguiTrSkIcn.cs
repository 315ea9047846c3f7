/*
 * Adds only a constructor to CguiAe.
 */
using UnityEngine;

public class CguiTrSkIcn : CguiAe
{
    public CguiTrSkIcn() { ; }

}
