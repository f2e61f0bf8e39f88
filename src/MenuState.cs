/// <summary>
/// Base menu screens; the numbers match the MENU_ constants in MenuMain.
/// </summary>
public enum MenuState
{
    MAIN_SCREEN = 0,
    ARMORY = 1,
    STATS = 2,
    LOAD_PLAYSCENE = 5
}
