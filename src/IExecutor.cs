/// <summary>
/// An action behind a button of the social test screen.
/// </summary>
public interface IExecutor
{
    void execute();
}
