// ムービー:定義


/// <summary>
/// ムービーリストID
/// </summary>
/// <remarks>
/// ・末尾にEMuviListを登録する
/// ・同時定義時は末尾が最大数になる
/// </remarks>
public enum eMovieList{
	/// <summary>
	/// Starts at 1, so 0 is never a valid movie.
	/// </summary>
	soraumi_op = 1,			
	event_main_c01_021a,	

	/// <summary>
	/// Equals the last entry, which is 2. It is the highest id and the count, not one past the end,
	/// so a new movie must also update num.
	/// </summary>
	num = event_main_c01_021a,
};
