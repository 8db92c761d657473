/// <summary>
/// Level facts the achievements are built from.
/// </summary>
public class VRLevelInfo
{
	public const int nLevels = 10;
}
