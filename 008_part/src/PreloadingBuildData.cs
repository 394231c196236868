/// <summary>
/// 预加载建筑: a build of the level and the copies made at loading.
/// </summary>
public class PreloadingBuildData
{
    public string buildName;
    public int count;
}
