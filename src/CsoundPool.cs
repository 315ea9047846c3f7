/*
 * Exposes CsoundPoolAndroid's static calls under this name without adding anything.
 */
using UnityEngine;

public class CsoundPool: CsoundPoolAndroid
{
}
