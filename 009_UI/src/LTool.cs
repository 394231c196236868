using System;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// 工具: reads a config (XML of XmlSerializer, as FileUtil's) from its decoded text.
/// </summary>
public static class LTool
{
    /// <summary>
    /// Fills value from content and answers whether the text was such XML; value stays as it was
    /// otherwise.
    /// </summary>
    public static bool OpenSerializedInfoByContent<T>(string content, ref T value)
    {
        try
        {
            using (StringReader reader = new StringReader(content))
            {
                value = (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
            return true;
        }
        catch (InvalidOperationException)
        {
            return false;
        }
    }
}
