/*
 * Exposes Unity's persistent data path as the root for saved files.
 */
using UnityEngine;

public static class DorlatraSavePath
{
    public static string externalFilesPath
    {
        get
        {
            return AndroidUtil.externalFilesPath;
        }
    }
}
