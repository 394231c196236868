using UnityEngine;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// 多语言文本: the texts are read once from Resources/XML/Language.xml
/// (&lt;Text key="..."&gt;text&lt;/Text&gt;); a key without a text is shown as it is.
/// </summary>
public static class LanguageManager
{
    private static Dictionary<string, string> texts;

    public static string GetString(string key)
    {
        if (texts == null)
        {
            texts = new Dictionary<string, string>();
            TextAsset asset = Resources.Load<TextAsset>("XML/Language");
            if (asset != null)
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(asset.text);
                foreach (XmlElement e in doc.DocumentElement.GetElementsByTagName("Text"))
                    texts[e.GetAttribute("key")] = e.InnerText;
            }
        }
        string text;
        return key != null && texts.TryGetValue(key, out text) ? text : key;
    }
}
