/// <summary>
/// Holds five fixed display names for stats, in one order.
/// </summary>
public static class StatDesc 
{
    public static string[] Name = {"Speed", "Health", "Explosive", "Reload Speed", "Accuracy"};   
}
