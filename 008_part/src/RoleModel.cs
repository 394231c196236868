/*
 * Data record for a role: ID, name, price, skill, description and five attribute strings.
 */
using UnityEngine;

public class RoleModel
{
	 public int ID;
	 public string name;
	 public string price;
	 public string skill;
	 public string description;
	 public string attr1;
	 public string attr2;
	 public string attr3;
	 public string attr4;
	 public string attr5;
}
