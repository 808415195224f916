/// <summary>
/// Sound effects; each value indexes SoundManager's clips. The medal sounds follow one another
/// from 8.
/// </summary>
public enum SFX
{
    slice,
    star,
    nextLevel,
    restart,
    backhome,
    popUpOpen,
    popUpClose,
    clickSFX,
    medal1,
    medal2,
    medal3
}
