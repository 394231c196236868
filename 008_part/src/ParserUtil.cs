/*
 * Reads XML text assets from Resources and turns each child element of itemslist/items into a
 * model object. One method builds a list of roles and the other a list of store items. Both load
 * the asset, select the items node, copy named attributes into fields and return the list in
 * document order. Only id is converted to int; every other attribute stays a string.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

public class ParserUtil {
	
	public List<RoleModel> parserRoles(){
		// Resources.Load returns null for a missing asset, and mt.text would then throw.
		TextAsset mt=Resources.Load ("data/roles",typeof(TextAsset))as TextAsset;
		XmlDocument xml=new XmlDocument();
		xml.LoadXml(mt.text);
		XmlNode xn=xml.SelectSingleNode("itemslist").SelectSingleNode("items");
		XmlNodeList player=xn.ChildNodes;
		List<RoleModel> roles=new List<RoleModel>();
		RoleModel role = null;
		// foreach casts each child to XmlElement, so a comment or text node among the children
		// throws InvalidCastException.
		foreach(XmlElement xl in player ){
			XmlAttributeCollection atbs=xl.Attributes;
			role=new RoleModel();
			// GetNamedItem returns null for an absent attribute, so every attribute read below
			// must exist. int.Parse throws on an id that is not an integer.
			int id=int.Parse(atbs.GetNamedItem("id").Value);
			role.ID=id;

			string name =atbs.GetNamedItem("name").Value;
			role.name=name;
			
			// The price stays a string and is never parsed to a number.
			string  price=atbs.GetNamedItem("price").Value;
			role.price=price;

			string skill=atbs.GetNamedItem("skill").Value;
			role.skill=skill;

			string description=atbs.GetNamedItem("description").Value;
			role.description=description;

			string attr1=atbs.GetNamedItem("attr1").Value;
			role.attr1=attr1;

			string  attr2=atbs.GetNamedItem("attr2").Value;
			role.attr2=attr2;
			
			string  attr3=atbs.GetNamedItem("attr3").Value;
			role.attr3=attr3;

			string  attr4=atbs.GetNamedItem("attr4").Value;
			role.attr4=attr4;

			string  attr5=atbs.GetNamedItem("attr5").Value;
			role.attr5=attr5;

			roles.Add(role);
			
		}

		return roles;
		
	}

	public List<StoreItemModel> parserStoreItems()
	{
		TextAsset mt=Resources.Load ("data/store",typeof(TextAsset))as TextAsset;
		XmlDocument xml=new XmlDocument();
		xml.LoadXml(mt.text);
		XmlNode xn=xml.SelectSingleNode("itemslist").SelectSingleNode("items");
		XmlNodeList player=xn.ChildNodes;
		List<StoreItemModel> items=new List<StoreItemModel>();
		StoreItemModel item = null;
		foreach(XmlElement xl in player ){
			XmlAttributeCollection atbs=xl.Attributes;
			item=new StoreItemModel();
			// The same rules apply as in parserRoles: every named attribute must be present, and
			// id must be an integer.
			int id=int.Parse(atbs.GetNamedItem("id").Value);
			item.ID=id;
			
			string bigspriteName =atbs.GetNamedItem("bigspriteName").Value;
			item.bigspriteName=bigspriteName;
			
			string  smallspriteName=atbs.GetNamedItem("smallspriteName").Value;
			item.smallspriteName=smallspriteName;
			
			string price=atbs.GetNamedItem("price").Value;
			item.price=price;
			
			string title=atbs.GetNamedItem("title").Value;
			item.title=title;
			
			string description=atbs.GetNamedItem("description").Value;
			item.description=description;
			
			string buttonspriteName=atbs.GetNamedItem("buttonspriteName").Value;
			item.buttonspriteName=buttonspriteName;

			
			
			items.Add(item);
			
		}
		return items;
	}

}
