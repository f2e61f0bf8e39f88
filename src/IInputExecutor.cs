/// <summary>
/// An action behind a button of the social test screen that takes the values of its input rows.
/// </summary>
public interface IInputExecutor
{
    void execute(object[] input);
}
