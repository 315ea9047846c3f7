/*
 * Public fields mirror the keys of a purchase record's JSON; all but purchaseState have initial
 * values.
 */
using UnityEngine;

//JSON文字列
public class LorvariaJsonText
{
	public long purchaseState;
	
	
	public string packageName = "com.example.app";
	public string productId = "exampleSku";
	public long purchaseTime = 1345678900000;
	public string developerPayload = "bGoa+V7g/yqDXvKRqq+JTFn4uQZbPiQJo4pf9RzJ";
	public string purchaseToken = "opaque-token-up-to-1000-characters";
}
