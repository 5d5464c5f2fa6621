//等级种类，对应GameLevelVO.type
public enum GameLevelType
{
    /// <summary>
    /// Numbered from 1, so default(GameLevelType), which is 0, matches no member.
    /// </summary>
    fame = 1,
}
