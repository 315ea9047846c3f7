/*
 * Opens the game's official community on Android. It uses the installed community app when the
 * package manager returns a launch intent for it, and otherwise opens its web page in the browser.
 */
using UnityEngine;
using System;

public class ClobiManager
{
    /// <summary>
    /// 公式コミュニティを開く
    /// </summary>
    private static void OpenOfficialCommunity_android()
    {
        // Reaches the current Android activity through the Unity player class; the using blocks
        // release these Java references when the method returns.
        using (var multiScreenUnityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (var currentActivity = multiScreenUnityClass.GetStatic<AndroidJavaObject>("currentActivity"))
        using (var packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager")) {
            AndroidJavaObject launchIntent = null;

            // A thrown lookup is only logged and leaves launchIntent null, so the web page is
            // opened instead.
            try {
                launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", "com.kayac.nakamap");
            } catch (System.Exception e) {
                Debug.Log(e.Message);
            }
            
            if (launchIntent == null) {
                // インストールされていない場合はWebページを表示する
                Application.OpenURL("https://web.lobi.co/special/community-lp/soraumi");
                return;
            } else {
                launchIntent.Dispose();

                // インストールされている場合は指定コミュニティを開く
                using(var intent = new AndroidJavaObject("android.content.Intent")){
                    using(var uriClass = new AndroidJavaClass ("android.net.Uri")){
                        intent.Call<AndroidJavaObject>("setAction", "android.intent.action.VIEW");
                        intent.Call<AndroidJavaObject>("setData", uriClass.CallStatic<AndroidJavaObject>("parse", "lobi://game_community?gameId=soraumi"));
                        currentActivity.Call("startActivity", intent);
                    }
                }
            }
        }
    }
    
    // コミュニティを開く場合に呼ぶ
    public static void officialCommunityHandler()
    {
        OpenOfficialCommunity_android();
    }
}
