/// <summary>
/// A screen or pop-up that the device back key can close; BackButton calls the top one.
/// </summary>
public interface OnBack
{
    void OnBack();
}
