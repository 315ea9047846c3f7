/*
 * Wraps Android queries made through Unity's Java bridge: the OS API level, the app's target SDK,
 * external storage state, permission checks and the app's file and cache directories. Every Java
 * call goes through processActivity, which fetches UnityPlayer.currentActivity for the length of
 * one callback and then disposes the Java references. getPath builds on it to turn a returned
 * java.io.File into an absolute path string. Values that stay fixed during a run are cached in
 * static fields, with 0 or null marking "not yet fetched", so only the first read pays for the JNI
 * calls.
 */
using System;
using UnityEngine;

/// <summary>
/// Android権限
/// </summary>
public enum AndroidPermission
{
    ACCESS_FINE_LOCATION,

    ACCESS_COARSE_LOCATION,

    READ_EXTERNAL_STORAGE,

    WRITE_EXTERNAL_STORAGE,

    CAMERA,
}

/// <summary>
/// Androidユーティリティ
/// </summary>
public static class AndroidUtil
{
    /// <summary>
    /// These match Build.VERSION_CODES. 19 is KitKat, from which app-specific external directories
    /// need no storage permission, and 23 is Marshmallow, which added Context.checkSelfPermission.
    /// </summary>
    private const int VERSION_CODE_K = 19;
    private const int VERSION_CODE_M = 23;

    /// <summary>
    /// Matches PackageManager.PERMISSION_GRANTED; a denied permission comes back as a different
    /// value.
    /// </summary>
    private const int PERMISSION_GRANTED = 0;

    private static string _internalCachePath;
    private static string _externalFilesPath;
    private static string _externalCachePath;

    private static int _apiLevel;
    private static int _targetSdkVersion;

    /// <summary>
    /// APIレベル
    /// </summary>
    public static int apiLevel
    {
        get
        {
            // 0 serves as the not-yet-read marker, since a real SDK_INT is never 0, so the JNI
            // lookup runs once per process.
            if (_apiLevel == 0)
            {
                using (var clazz = new AndroidJavaClass("android.os.Build$VERSION"))
                {
                    _apiLevel = clazz.GetStatic<int>("SDK_INT");
                }
            }
            return _apiLevel;
        }
    }

    /// <summary>
    /// ターゲットSDKバージョン
    /// </summary>
    public static int targetSdkVersion
    {
        get
        {
            if (_targetSdkVersion == 0)
            {
                // The value is assigned inside the callback because processActivity returns
                // nothing. If the lookup throws, the field stays 0 and the next read retries.
                processActivity(activity =>
                {
                    using (var applicationInfo = activity.Call<AndroidJavaObject>("getApplicationInfo"))
                    {
                        _targetSdkVersion = applicationInfo.Get<int>("targetSdkVersion");
                    }
                });
            }
            return _targetSdkVersion;
        }
    }

    /// <summary>
    /// 外部ストレージに書き込み可能かどうか
    /// </summary>
    public static bool writeableExternalStorage
    {
        get
        {
            // From API 19 up this returns true without asking the OS, so the mount state and
            // permission are only checked on older devices.
            if (apiLevel >= VERSION_CODE_K)
            {
                return true;
            }

            if (getExternalStorageState() == "mounted" && checkSelfPermission(AndroidPermission.WRITE_EXTERNAL_STORAGE))
            {
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// 外部ストレージに読み込み可能かどうか
    /// </summary>
    public static bool readableExternalStorage
    {
        get
        {
            if (apiLevel >= VERSION_CODE_K)
            {
                return true;
            }

            string state = getExternalStorageState();
            // Read-only media ("mounted_ro") also counts here, but the grant checked is still
            // WRITE_EXTERNAL_STORAGE.
            if (state == "mounted" || state == "mounted_ro")
            {
                if (checkSelfPermission(AndroidPermission.WRITE_EXTERNAL_STORAGE))
                {
                    return true;
                }
            }

            return false;
        }
    }

    private static string _internalFilesPath = null;

    /// <summary>
    /// 内部ストレージのパス
    /// </summary>
    public static string internalFilesPath
    {
        get
        {
            // Null means not yet fetched. If getFilesDir yields no path, the lookup is repeated on
            // every read.
            if (_internalFilesPath == null)
            {
                _internalFilesPath = getPath(activity =>
                    activity.Call<AndroidJavaObject>("getFilesDir"));
            }
            return _internalFilesPath;
        }
    }

    /// <summary>
    /// 内部ストレージのキャッシュパス
    /// </summary>
    public static string internalCachePath
    {
        get
        {
            if (_internalCachePath == null)
            {
                _internalCachePath = getPath(activity =>
                    activity.Call<AndroidJavaObject>("getCacheDir"));
            }
            return _internalCachePath;
        }
    }

    /// <summary>
    /// 外部ストレージのファイルパス
    /// </summary>
    public static string externalFilesPath
    {
        get
        {
            // Comes from Unity's persistentDataPath instead of JNI, so it needs no cache;
            // DorlatraSavePath hands this same path out as the save root.
            return Application.persistentDataPath;
        }
    }

    /// <summary>
    /// 外部ストレージのキャッシュパス
    /// </summary>
    public static string externalCachePath
    {
        get
        {
            // Below API 19, with no mounted and permitted storage, this stays null and is
            // re-checked on each read, so callers must handle null.
            if (_externalCachePath == null && writeableExternalStorage)
            {
                _externalCachePath = getPath(activity =>
                    activity.Call<AndroidJavaObject>("getExternalCacheDir"));
            }
            return _externalCachePath;
        }
    }

    /// <summary>
    /// パーミッションが許可されているか調べる
    /// </summary>
    /// <param name="permission">パーミッション</param>
    /// <returns>許可されていればtrue</returns>
    public static bool checkSelfPermission(AndroidPermission permission)
    {
        // The enum names are spelled like the Android constants, so CAMERA becomes
        // "android.permission.CAMERA".
        return checkSelfPermission("android.permission." + permission);
    }

    /// <summary>
    /// パーミッションが許可されているか調べる
    /// </summary>
    /// <param name="permission">パーミッション</param>
    /// <returns>許可されていればtrue</returns>
    public static bool checkSelfPermission(string permission)
    {
        bool result = false;
        // Activity.checkSelfPermission exists only from API 23. Older devices ask
        // PackageManager.checkPermission for this app's package name instead.
        if (apiLevel >= VERSION_CODE_M)
        {
            processActivity(activity =>
            {
                result = activity.Call<int>("checkSelfPermission", permission) == PERMISSION_GRANTED;
            });
        }
        else
        {
            processActivity(activity =>
            {
                using (var packageManager = activity.Call<AndroidJavaObject>("getPackageManager"))
                {
                    result = packageManager.Call<int>("checkPermission", permission, Application.identifier) == PERMISSION_GRANTED;
                }
            });
        }
        return result;
    }

    /// <summary>
    /// 外部ストレージの状態を取得する
    /// </summary>
    public static string getExternalStorageState()
    {
        using (var environment = new AndroidJavaClass("android.os.Environment"))
        {
            return environment.CallStatic<string>("getExternalStorageState");
        }
    }

    /// <summary>
    /// Both Java references are disposed when func returns, so func must not keep the activity
    /// object after the call.
    /// </summary>
    private static void processActivity(Action<AndroidJavaObject> func)
    {
        using (var player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (var activity = player.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                func(activity);
            }
        }
    }

    private static string getPath(Func<AndroidJavaObject, AndroidJavaObject> func)
    {
        string path = null;
        processActivity(activity =>
        {
            using (var fileObject = func(activity))
            {
                // Android getters such as getExternalCacheDir return null when storage is
                // unavailable, and the path then stays null.
                if (fileObject != null)
                {
                    path = fileObject.Call<string>("getAbsolutePath");
                }
            }
        });
        return path;
    }
}
