// Scenario (event) enums.

/// <summary>
/// CscenarioStatus.state after a scenario: 0 not read, 1 read to the end, 2 skipped. Reading
/// after a skip or skipping a new one gives half the experience.
/// </summary>
public enum eSceenarioState
{
	EVENT_PLAY_END	= 1,
	EVENT_SKIP_END	= 2,
}

/// <summary>
/// How a command hands over to the next (event data nonWait byte): 0 waits for it to finish.
/// </summary>
public enum eEventCalcWaitType
{
	NonWait			= 1,	// すぐ次へ
	TextEndToNext	= 2,	// 文字送り終了で次へ
}
