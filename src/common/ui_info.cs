namespace common
{
	public static class ui_info
	{
		/// <summary>
		/// Result of picking an item (CguiIsMnItem.UpdateButton; -1 refused).
		/// </summary>
		public enum eChkResult
		{
			OK				= 0,
			CANTCHANGE_ITEM	= 1,	//!< 同じグループの別アイテムを選んでいる
		}
	}
}
