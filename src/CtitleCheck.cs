/*
 * Declares an empty flow class on CflowBase, adding no behaviour of its own.
 */
using UnityEngine;

public class CtitleCheck : CflowBase
{
}
