/// <summary>
/// Plain record for one level's story entry: position, content, models, sounds.
/// </summary>
public class StoryConfig
{
    public int levelID;
    public int storyPosition;
    public string  storyContent;
    public string   modelIds;
    public string RoleName;
    public string offset;
    public string  sounds;

}
