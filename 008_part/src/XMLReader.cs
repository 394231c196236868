using System.IO;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// 读取XML数据: a data file under Resources, read as XmlSerializer XML into T; null when the file
/// is missing.
/// </summary>
public static class XMLReader<T> where T : class
{
    public static T ImportXMLDataInPlayingMode(string path)
    {
        // Resources.Load expects paths without an extension.
        if (path.EndsWith(".xml"))
            path = path.Substring(0, path.Length - 4);
        TextAsset asset = Resources.Load(path) as TextAsset;
        if (asset == null)
            return null;
        XmlSerializer serializer = new XmlSerializer(typeof(T));
        using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(asset.text)))
            return (T)serializer.Deserialize(stream);
    }
}
