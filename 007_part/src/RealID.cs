/// <summary>
/// 真实ID: item ids of whole groups; the role group is the first role's item id.
/// </summary>
public class RealID
{
    public enum RealIDEnum
    {
        Role = ItemID.RoleStartId,
    }
}
