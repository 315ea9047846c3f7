/*
 * Holds inspector-assigned prefabs, motion text assets and replacement sprites.
 */
using UnityEngine;

public class CeventResource : MonoBehaviour {

	public GameObject[] ObjectPrefab;

	public TextAsset[] MotionData;

	public Sprite[] ChangeSprite;
}
