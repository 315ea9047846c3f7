namespace elrinex.constant
{
	/// <summary>
	/// ScenarioDetailData.state of a character event (same numbers as CscenarioParam.eState).
	/// </summary>
	public enum WeddingEventStatusType
	{
		UNFINISHED	= 0,	// not read yet
	}
}
