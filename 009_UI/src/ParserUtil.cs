/*
 * Builds the store item list from the text asset data/store in Resources. The XML is parsed, each
 * child element of itemslist/items becomes one StoreItemModel filled from its attributes, and the
 * list keeps document order.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;

public class ParserUtil
{
    public List<StoreItemModel> parserStoreItems()
    {
        TextAsset xmlAsset = Resources.Load("data/store", typeof(TextAsset)) as TextAsset;
        var xmlDoc = new XmlDocument();
        // With no resolver, XmlDocument does not fetch external DTDs or entities the text refers
        // to.
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(xmlAsset.text);
        var rootNode = xmlDoc.SelectSingleNode("itemslist").SelectSingleNode("items");
        var xmlNodeList = rootNode.ChildNodes;
        List<StoreItemModel> storeItems = new List<StoreItemModel>();
        StoreItemModel m = null;
        // Every child of items is cast to XmlElement, so a comment or text node among them throws
        // InvalidCastException.
        foreach (XmlElement xl in xmlNodeList)
        {
            var attrs = xl.Attributes;
            m = new StoreItemModel();
            // id must be an integer string or int.Parse throws; a missing attribute makes
            // GetNamedItem return null and .Value throw. The other six attributes, price included,
            // are copied as raw strings.
            var id = int.Parse(attrs.GetNamedItem("id").Value);
            m.ID = id;
            var bigspriteName = attrs.GetNamedItem("bigspriteName").Value;
            m.bigIconName = bigspriteName;
            var smallspriteName = attrs.GetNamedItem("smallspriteName").Value;
            m.smallIconName = smallspriteName;
            var price = attrs.GetNamedItem("price").Value;
            m.price = price;
            var title = attrs.GetNamedItem("title").Value;
            m.title = title;
            var description = attrs.GetNamedItem("description").Value;
            m.description = description;
            var buttonspriteName = attrs.GetNamedItem("buttonspriteName").Value;
            m.buttonIconName = buttonspriteName;
            storeItems.Add(m);
        }
        return storeItems;
    }
}
