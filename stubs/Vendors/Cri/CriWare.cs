// Stand-in for the CRIWARE runtime (CriWare, CriWareInitializer, CriWareErrorHandler): nothing to initialize.
using UnityEngine;

public static class CriWare
{
	public static string streamingAssetsPath {
		get { return Application.streamingAssetsPath; }
	}
}

public class CriWareInitializer : MonoBehaviour
{
}

public class CriWareErrorHandler : MonoBehaviour
{
}
