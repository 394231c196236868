/// <summary>
/// 建筑加载方式: Static sets are placed with the ground and get their baked road data when shown;
/// Dynamic sets are made from the pool as the player comes near.
/// </summary>
public enum BuildLoadType
{
    Static,
    Dynamic,
}
