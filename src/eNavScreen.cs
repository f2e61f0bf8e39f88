/// <summary>
/// Names six navigation screens.
/// </summary>
public enum eNavScreen
{
    Main,
    OpenFeint,
    OpenFeintX,
    Social,
    Analytics,
    Utility,
}
