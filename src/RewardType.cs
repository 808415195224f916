/// <summary>
/// What a watched rewarded video gives: 3 stars on the result, or a skip of the level.
/// </summary>
public enum RewardType
{
    Star,
    Skip
}
