/*
 * Resolves a character to a costume ID and drives the resource manager for that costume's game
 * resource. Each AtCharaID method picks the costume the same way and passes it to the matching
 * AtCostumeID method. A character that CcharaBox does not own gets the server's initial costume,
 * and an owned one gets its equipped user costume. The AtCostumeID methods look up the costume
 * master data for a gameResourceId, then load, unload, poll or read that resource. Callers load
 * first and poll IsEndCostume until it returns true; only then can GetModel and GetCostume return
 * anything.
 */
using UnityEngine;

public class CcostumeLoader
{
    /// <summary>
    /// Loads the costume the character currently wears. CheckChara returning 0 means the character
    /// is not owned, so a warning is logged and the initial costume is used. An owned character
    /// whose equipped costume has no CcostumeParam keeps costumeID 0, and that value still goes on
    /// to LoadCostumeAtCostumeID.
    /// </summary>
    public static void LoadCostumeAtCharaID( int charaID, bool async = true, eFlowList useFlow=eFlowList.non )
    {
		long userCharaID = CcharaBox.Instance.CheckChara( charaID );
		int costumeID = 0;
		if( userCharaID == 0 )
		{
			Debug.LogWarning( "所持キャラクタに指定されたキャラが存在しないため、デフォルトの服装でロードされます" );
			costumeID = (int)Cserver.GetInitCostumeID( charaID );
		}
		else
		{
			CcharaParam charaParam = null;
			CcostumeParam costumeParam = null;
			
			charaParam = CcharaBox.Instance.GetParam( userCharaID );
			if( charaParam == null ){ return; }
			
			costumeParam = CcostumeBox.Instance.GetParam( charaParam.userCostumeID );
			if( costumeParam != null )
			{
				costumeID = costumeParam.costumeID;
			}
		}
        LoadCostumeAtCostumeID( charaID, costumeID, async, useFlow );
    }

    /// <summary>
    /// Requests the resource behind a costume. It does nothing when the resource manager does not
    /// exist or the costume has no master data, and callers get no error in either case.
    /// </summary>
    public static void LoadCostumeAtCostumeID( int charaID, int costumeID, bool async = true, eFlowList useFlow=eFlowList.non )
    {
        if( CresourceManager.Instance == null ){ return; }

        elrinex.entity.CostumeMasterData master_data = Cserver.GetMasterCostume( costumeID );
        if( master_data == null ){ return; }

        const short group_no = -1;
        const bool is_once_use = true;
        // The load is marked once-use and given group -1, and async is passed through unchanged.
        // When the asset becomes ready is up to CresourceManager, and IsEndCostumeAtCostumeID
        // reports completion.
        CresourceManager.Instance.Load( (int)master_data.gameResourceId, async, is_once_use, group_no );
    }

    /// <summary>
    /// Resolves the costume exactly as LoadCostumeAtCharaID does. It therefore targets the same
    /// resource as long as ownership and the equipped costume have not changed between load and
    /// unload.
    /// </summary>
    public static void UnloadCostumeAtCharaID( int charaID, eFlowList useFlow=eFlowList.non )
    {
		long userCharaID = CcharaBox.Instance.CheckChara( charaID );
		int costumeID = 0;
		if( userCharaID == 0 )
		{
			Debug.LogWarning( "所持キャラクタ内に指定されたキャラが存在しないため、デフォルトの服装でアンロードされます" );
			costumeID = (int)Cserver.GetInitCostumeID( charaID );
		}
		else
		{
			CcharaParam charaParam = null;
			CcostumeParam costumeParam = null;
			
			charaParam = CcharaBox.Instance.GetParam( userCharaID );
			if( charaParam == null ){ return; }
			
			costumeParam = CcostumeBox.Instance.GetParam( charaParam.userCostumeID );
			if( costumeParam != null )
			{
				costumeID = costumeParam.costumeID;
			}
		}
        UnloadCostumeAtCostumeID( charaID, costumeID, useFlow );
    }

    public static void UnloadCostumeAtCostumeID( int charaID, int costumeID, eFlowList useFlow=eFlowList.non )
    {
        if( CresourceManager.Instance == null ){ return; }

        elrinex.entity.CostumeMasterData master_data = Cserver.GetMasterCostume( costumeID );
        if( master_data == null ){ return; }

        const bool force = true;
        CresourceManager.Instance.Unload( (int)master_data.gameResourceId, force );
    }

    /// <summary>
    /// Reports whether the current costume's resource has finished loading. It returns false while
    /// loading and also when the character record or master data is missing, so false alone does
    /// not mean a load is in progress.
    /// </summary>
    public static bool IsEndCostumeAtCharaID( int charaID, eFlowList useFlow=eFlowList.non )
    {
		long userCharaID = CcharaBox.Instance.CheckChara( charaID );
		int costumeID = 0;
		if( userCharaID == 0 )
		{
			costumeID = (int)Cserver.GetInitCostumeID( charaID );
		}
		else
		{
			CcharaParam charaParam = null;
			CcostumeParam costumeParam = null;
			
			charaParam = CcharaBox.Instance.GetParam( userCharaID );
			if( charaParam == null ){ return false; }
			
			costumeParam = CcostumeBox.Instance.GetParam( charaParam.userCostumeID );
			if( costumeParam != null )
			{
				costumeID = costumeParam.costumeID;
			}
		}
        return IsEndCostumeAtCostumeID( charaID, costumeID, useFlow );
    }

    public static bool IsEndCostumeAtCostumeID( int charaID, int costumeID, eFlowList useFlow=eFlowList.non )
    {
        if( CresourceManager.Instance == null ){ return false; }

        elrinex.entity.CostumeMasterData master_data = Cserver.GetMasterCostume( costumeID );
        if( master_data == null ){ return false; }

        bool is_end_loading = CresourceManager.Instance.IsEnd( (int)master_data.gameResourceId, false );
        return is_end_loading;
    }

    public static GameObject GetModelAtCharaID( int charaID )
    {
		long userCharaID = CcharaBox.Instance.CheckChara( charaID );
		int costumeID = 0;
		if( userCharaID == 0 )
		{
			costumeID = (int)Cserver.GetInitCostumeID( charaID );
		}
		else
		{
			CcharaParam charaParam = CcharaBox.Instance.GetParam( userCharaID );
			CcostumeParam costumeParam = null;

			if( charaParam == null ){return null;}
			
			costumeParam = CcostumeBox.Instance.GetParam( charaParam.userCostumeID );
			if( costumeParam != null )
			{
				costumeID = costumeParam.costumeID;
			}
		}
        return GetModelAtCostumeID( charaID, costumeID );
    }

    /// <summary>
    /// Returns the model only after IsEndCostumeAtCostumeID reports the resource ready. The asset
    /// is cast to a GameObject and its CcostumeRes component supplies the model, so null comes back
    /// before loading ends or when that component is absent.
    /// </summary>
    public static GameObject GetModelAtCostumeID( int charaID, int costumeID )
    {
        if( CresourceManager.Instance == null ){ return null; }

        elrinex.entity.CostumeMasterData master_data = Cserver.GetMasterCostume( costumeID );
        if( master_data == null ){ return null; }

        GameObject res = null;
        if( IsEndCostumeAtCostumeID( charaID, costumeID ) )
        {
            GameObject obj = CresourceManager.Instance.GetAsset( (int)master_data.gameResourceId ) as GameObject;
            CcostumeRes costume_res = obj.GetComponent<CcostumeRes>();
            if( costume_res != null )
            {
                res = costume_res.GetModelObj();
            }
        }
        return res;
    }

    public static Texture2D[] GetCostumeAtCharaID( int charaID )
    {
		long userCharaID = CcharaBox.Instance.CheckChara( charaID );
		int costumeID = 0;
		if( userCharaID == 0 )
		{
			costumeID = (int)Cserver.GetInitCostumeID( charaID );
		}
		else
		{
			CcharaParam charaParam = CcharaBox.Instance.GetParam( userCharaID );
			CcostumeParam costumeParam = null;

			if( charaParam == null ){return null;}
			
			costumeParam = CcostumeBox.Instance.GetParam( charaParam.userCostumeID );
			if( costumeParam != null )
			{
				costumeID = costumeParam.costumeID;
			}
		}
        return GetCostumeAtCostumeID( charaID, costumeID );
    }

    /// <summary>
    /// Works like GetModelAtCostumeID but returns the texture array from CcostumeRes, which stays
    /// null until the resource has finished loading.
    /// </summary>
    public static Texture2D[] GetCostumeAtCostumeID( int charaID, int costumeID )
    {
        if( CresourceManager.Instance == null ){ return null; }

        elrinex.entity.CostumeMasterData master_data = Cserver.GetMasterCostume( costumeID );
        if( master_data == null ){ return null; }

        Texture2D[] res = null;
        if( IsEndCostumeAtCostumeID( charaID, costumeID ) )
        {
            GameObject obj = CresourceManager.Instance.GetAsset( (int)master_data.gameResourceId ) as GameObject;
            CcostumeRes costume_res = obj.GetComponent<CcostumeRes>();
            if( costume_res != null )
            {
                res = costume_res.GetCostumeTex();
            }
        }
        return res;
    }
}
