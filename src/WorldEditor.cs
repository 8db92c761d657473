/// <summary>
/// The track editor's name for the level it keeps while editing; Storage does not record loads of
/// it as the last level.
/// </summary>
public class WorldEditor
{
	public static string sTemp = "temp";
}
