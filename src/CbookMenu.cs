/*
 * Empty MonoBehaviour: its Start and Update do nothing.
 */
using UnityEngine;

public class CbookMenu : MonoBehaviour
{
	//-------------------------------------
	void Start()
	{
	}
	
	//-------------------------------------
	void Update()
	{
	}
}
