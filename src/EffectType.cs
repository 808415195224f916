/// <summary>
/// Pooled effects; each value indexes EffectManager's prefabs.
/// </summary>
public enum EffectType
{
    Explode,
    ExplodeFirework,
    StarPopUp
}
