/*
 * An empty CflowBase subclass that adds no members of its own.
 */
using UnityEngine;

public class Cdebug : CflowBase {
}
