using System.Text;
using UnityEngine;

/// <summary>
/// 数据代理: keeps an object's data (an obstacle group's layout) as text in DataSerializer's format
/// on the object. GetDataSerializable reads it once and hands out the same object after; with no
/// text, a blank dataType.
/// </summary>
public class DataSerializableProxyBehavior : MonoBehaviour
{
    public string dataType;
    public string data;

    private object dataSerializable;

    public object GetDataSerializable()
    {
        if (dataSerializable == null)
        {
            if (!string.IsNullOrEmpty(data))
                dataSerializable = DataSerializer.Deserialize(Encoding.UTF8.GetBytes(data), null);
            else if (!string.IsNullOrEmpty(dataType))
                dataSerializable = System.Activator.CreateInstance(typeof(DataSerializer).Assembly.GetType(dataType));
        }
        return dataSerializable;
    }
}
