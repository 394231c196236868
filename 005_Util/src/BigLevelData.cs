/// <summary>
/// Plain level record holding id, name, state, and normal-or-activity type.
/// </summary>
public class BigLevelData
{
    public const int TYPE_NORMAL = 0;
    public const int TYPE_ACTIVITY = 1;
    public int levelID;
    public string levelName;
    public int levelState;
    public int type = TYPE_NORMAL;
}
