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

	// The device's push service registers this device and answers its endpoint; none is an error.
	public void RegisterDevice()
	{
		end = false;
		PushNotification.RegisterDevice( endpoint => {
			endpointAr	= ( endpoint != null ) ? endpoint : string.Empty;
			error		= string.IsNullOrEmpty( endpoint );
			end			= true;
		} );
	}
}
