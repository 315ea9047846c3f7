using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// キャラクタ
/// </summary>
public class Cchara : Cobject
{
}
