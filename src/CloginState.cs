/*
 * Holds the login data in static fields and reads and writes it as one file in the save path.
 * Initialize gives an empty object, Load replaces it from the file and records in Error why a load
 * failed, and Save writes the current object back.
 */
using UnityEngine;

//********************************************************************
// ログイン状態管理
//********************************************************************
public class CloginState
{
    // 定数
    private const string    cFILE_NAME = "LOGIN.DAT";

    //============================================================
    // エラー値を取得
    //============================================================
    public static CsaveData.eError   Error
    {
        get{ return _error; }
        set{ _error = value; }
    }

    //============================================================
    // データ存在確認
    //============================================================
    public static bool  IsExist()
    {
        bool    ret = false;

        if( _loginData != null ){
            // Data counts as present only when a login ID has been set, not merely when an object
            // exists.
            ret = string.IsNullOrEmpty( _loginData.LoginID ) == false;
        }

        return  ret;
    }

    //============================================================
    // ログインデータを取得
    //============================================================
    public static CloginData    GetLoginData()
    {
        return _loginData;
    }

    //============================================================
    // 初期化
    //============================================================
    public static void  Initialize()
    {
        _loginData = new CloginData();
    }

    //============================================================
    // データをセーブ
    //============================================================
    public static void  Save()
    {
        CsaveData.SaveData( ePath.save, cFILE_NAME, _loginData );
    }

    //============================================================
    // データをロードする
    //============================================================
    public static bool  Load()
    {
        bool    ret = false;
        // Error is reset at the start of each load, so it describes the latest attempt.
        _error  = CsaveData.eError.non;

        if( CsaveData.ExistData( ePath.save, cFILE_NAME ) == true ){
            // A file that cannot be read as CloginData leaves _loginData null and sets broken; a
            // missing file sets notFound and keeps the previous object.
            _loginData   = CsaveData.LoadData( ePath.save, cFILE_NAME ) as CloginData;

            if( _loginData != null ){
                ret = true;
            }else{
                _error = CsaveData.eError.broken;
            }
        }else{
            _error = CsaveData.eError.notFound;
        }

        return  ret;
    }

    // Private variables
    private static CsaveData.eError _error;
    private static CloginData       _loginData;
}
