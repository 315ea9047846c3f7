/// <summary>
/// Outcome of a LorvariaWebRequest / DorlatraAuth request. SUCCESS, OK and kCKYWEB_SUCCESS are
/// Success.
/// </summary>
public enum LorvariaWebResultCodeType
{
	Success			= 0,
	SUCCESS			= Success,
	OK				= Success,
	kCKYWEB_SUCCESS	= Success,

	Fail,			// the server answered with an error
	NetworkError,	// no connection or no response
	Timeout,
	Unknown,
}

/// <summary>
/// The DorlatraAuth call that LorvariaWebManager has running.
/// </summary>
public enum eLorvariaManagerDorlatraAPI
{
	Initialize,
	PublicUserId,
	UpdateDeviceChangePassword,
	ConfirmDeviceChange,
	ExecuteDeviceChange,
}
