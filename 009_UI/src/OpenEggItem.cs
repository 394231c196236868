using System.Collections.Generic;

/// <summary>
/// 一次开蛋的结果: the items drawn.
/// </summary>
public class OpenEggItem
{
    public List<Item> items = new List<Item>();
}
