/// <summary>
/// Reads three consecutive 4-byte integers from a CdataStruct record into groupID, bitID and num;
/// Parse returns false when the record address is negative or there is no data.
/// </summary>
public class ZDS_TBattleItemBox
{
	public int groupID;
	
	public int bitID;
	
	public int num;
	
	public bool Parse( CdataStruct ds, int index )
	{
		byte[] bytes = ds.GetDataBytes();
		int top = ds.GetDataAddr( index );
		if(top < 0 || bytes == null)
		{
			return false;
		}

		groupID = System.BitConverter.ToInt32( bytes, top );
		bitID = System.BitConverter.ToInt32( bytes, top + 4 );
		num = System.BitConverter.ToInt32( bytes, top + 8 );
		
		return true;
	}
}
