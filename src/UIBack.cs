/// <summary>
/// The back button: a click runs the callbacks the current screen set (UIButtonGeneric).
/// </summary>
public class UIBack : UIButtonGeneric
{
}
