/// <summary>
/// State manager index of a cover or flow that has only one (most declare their own).
/// </summary>
public enum eStateType
{
	main = 0,
}
