/// <summary>
/// Resets its state before a level is played again.
/// </summary>
public interface ICleanable
{
    void Clean();
}
