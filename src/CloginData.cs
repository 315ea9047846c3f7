/// <summary>
/// Login account saved in LOGIN.DAT by CloginState (binary serialized, so it stays Serializable).
/// </summary>
[System.Serializable]
public class CloginData
{
	public string	LoginID		= string.Empty;
	public string	Password	= string.Empty;

	public void Clear()
	{
		LoginID		= string.Empty;
		Password	= string.Empty;
	}
}
