/// <summary>
/// Counts of cars and levels that the remote configuration tables are sized by.
/// </summary>
public class GameConsts
{
	public const int CAR_TYPES = 10;
	public const int LEVEL_TYPES = 10;
}
