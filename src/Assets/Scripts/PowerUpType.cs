/// <summary>
/// CoinMultiplier is 0 and TripleValue 8. Inserting or reordering values renumbers them.
/// </summary>
public enum PowerUpType {
	CoinMultiplier,
	CollectablesCharacter,
	DailyTaskLetter,
	Invincibility,
	Magnet,
	MysteryBoxToken,
	SlowTime,
	Sprint,
	TripleValue
}
