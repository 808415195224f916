/// <summary>
/// Level goal: 1 collect stars, 2 collect mass of one block type, 3 destroy star boxes.
/// </summary>
public enum Mode
{
    Mode1,
    Mode2,
    Mode3
}
