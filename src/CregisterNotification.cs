using UnityEngine;

/// <summary>
/// Registers this device for push notifications and gets its endpoint (endpointAr), which the
/// caller sends with Cserver.RequestSnsRegister. Callers poll end, then read error.
/// </summary>
public class CregisterNotification : MonoBehaviour
{
	public bool		end;
	public bool		error;
	public string	endpointAr;

	public void Initialize()
	{
		end			= false;
		error		= false;
		endpointAr	= string.Empty;
	}

	/// <summary>
	/// This build has no push service to get a device token from, so registration always ends
	/// with an error and callers turn push info off.
	/// </summary>
	public void RegisterDevice()
	{
		endpointAr	= string.Empty;
		error		= true;
		end			= true;
	}
}
