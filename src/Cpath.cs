/*
 * Maps each ePath value, used as an array index, to Unity's streaming-assets, cache or
 * persistent-data folder.
 */
using UnityEngine;

public class Cpath
{
    static string[] cPath = new string[]{
        Application.streamingAssetsPath,
        Application.temporaryCachePath,
        Application.persistentDataPath
    };

    public static string GetPath(ePath path)
    {
        return cPath[(int)path];
    }
}
