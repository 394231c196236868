/// <summary>
/// 开蛋参数: the egg type (0 normal, 1 super, -1 unset), the item whose reward pack is wanted (-1
/// for the next pack) and the count.
/// </summary>
public class OpenEggParam
{
    public int eggType;
    public int itemId;
    public int count;

    public OpenEggParam(int eggType, int itemId, int count)
    {
        this.eggType = eggType;
        this.itemId = itemId;
        this.count = count;
    }
}
