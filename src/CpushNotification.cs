/*
 * Static wrapper over an Android Java object that schedules and cancels local notifications. Call
 * Initialize first. Each scheduled notification takes the next id from a counter and records it in
 * a list. CancelNotificationAll walks that list, and Replace merges saved ids into it and moves
 * the counter past the largest.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

public class CpushNotification {
    static AndroidJavaObject _aObj;
    static int _pushId;
    static List<int> _pushIdList;

    public static void Initialize()
    {
        _aObj = new AndroidJavaObject("com.elvilor.unityplugins.localpush.Cnotification");
        _pushId = 1;
        _pushIdList = new List<int>();
    }

    public static void SetNotification(double agterSec, string msg)
    {
        // The delay is cut to whole seconds, and the product name is passed as the title.
        _aObj.Call("SetLocalNotification", (int)agterSec, _pushId, msg, Application.productName);

        if(!_pushIdList.Contains(_pushId)){
            _pushIdList.Add(_pushId);
        }
        _pushId++;
    }

    public static void SetNotification(DateTime time, string msg)
    {
        TimeSpan t = time - System.DateTime.Now;
        // The cast drops fractions: 90.7 seconds becomes 90.
        double tN = (int)t.TotalSeconds;

        // A past time is only logged and no id is used up.
        if(tN < 0.0d) {
            Debug.Log("設定した日付が現在よりも過去です。");
            return;
        } 

        _aObj.Call("SetLocalNotification", (int)tN, _pushId, msg, Application.productName);

        if(!_pushIdList.Contains(_pushId)){
            _pushIdList.Add(_pushId);
        }
        _pushId++;
    }

    public static void CheckPermit()
    {
    }
    
    public static void CancelNotification(int notificationID)
    {
        _aObj.Call("CancelNotification", notificationID);
        _pushIdList.Remove(notificationID);
    }
    
    public static void CancelNotificationAll(){
        // The loop runs backwards because each CancelNotification removes its id from this list.
        for(int i=_pushIdList.Count-1; i>=0;i--){
            CancelNotification(_pushIdList[i]);
        }
        _pushIdList.Clear();
        _pushId = 1;
    }
    
    public static List<int> GetIdList(){
        return _pushIdList;
    }
    
    public static void Replace(List<int> list){
        if(list!=null){
            for(int i=0; i<list.Count;i++){
                if(!_pushIdList.Contains(list[i])){
                    _pushIdList.Add(list[i]);
                }
            }
        }
        SetIdx();
    }
    
    private static void SetIdx(){
        int max = 0;
        for(int i=0; i<_pushIdList.Count;i++){
            if(max < _pushIdList[i]){
                max = _pushIdList[i];
            }
        }
        // The next id is one above the largest known: an empty list gives 1, and ids 3 and 7 give
        // 8.
        _pushId = max+1;
    }
}
