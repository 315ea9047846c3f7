/*
 * Holds a single public string token with a fixed initial value.
 */
using UnityEngine;
public class LorvariaWebTest {
	public string token = "test02";

}
