/// <summary>
/// Device language. The lang_* tables of DataManager are indexed by it, so the order stays.
/// </summary>
public enum Language
{
    KOREA,
    JAPAN,
    CHINA,
    ENGLISH
}

/// <summary>
/// What a tile of a map holds. NOTHING is empty sand, STAGE an oasis, AFTERTREE a harvested tree.
/// </summary>
public enum TILETYPE
{
    NOTHING,
    LEFT,
    RIGHT,
    COMING,
    STAGE,
    CIRCLE,
    TREE,
    AFTERTREE
}

public enum KEYSTATE
{
    NOTHING,
    LEFT,
    RIGHT,
    MIDDLE
}

public enum CONTROLSTATE
{
    NOTHING,
    BEFOREBOUNCE,
    AFTERBOUNCE
}

public enum GAMESTATE
{
    READY,
    GOING,
    FEVER,
    COMING,
    GAMEOVER,
    GAMECLEAR
}

public enum TUTORIALSTATE
{
    ALLPOSSIBLE
}
