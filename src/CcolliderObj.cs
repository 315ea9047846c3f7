using UnityEngine;

/// <summary>
/// A physics object that remembers whether it has touched something since the flag was lowered.
/// </summary>
public class CcolliderObj : MonoBehaviour
{
	private bool	_enter;

	public bool IsColliderEnter()
	{
		return _enter;
	}

	public void FlagDown()
	{
		_enter = false;
	}

	// physics callback
	void OnCollisionEnter()
	{
		_enter = true;
	}
}
