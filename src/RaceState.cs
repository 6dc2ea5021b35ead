/// <summary>
/// Steps in order: before the start, the countdown, then racing.
/// </summary>
public enum RaceState
{
	PRE_START,
	COUNTDOWN,
	RACING
}
