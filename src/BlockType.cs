/// <summary>
/// A block's material. Every value after the default indexes Controller.themeMaterials at value
/// minus 1.
/// </summary>
public enum BlockType
{
    Default,
    Theme1,
    Theme2,
    Theme3
}
