/// <summary>
/// Pairs an item id with a count; Item_Index stays at zero.
/// </summary>
public class DropItem
{
    public int Item_Index;
    public int Item_ID;
    public int Item_num;

    public DropItem(int id, int count)
    {
        Item_ID = id;
        Item_num = count;
    }
}
