/// <summary>
/// 数据工厂: makes the blank object that DataSerializer fills for a type name written in the data
/// (null for a name it does not know).
/// </summary>
public interface IDataSerializableFactory
{
    object Create(string typeName);
}
