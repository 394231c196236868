using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// 宠物配置表 (Resources/XML/petConfig.xml): the server the pet models are downloaded from, the
/// pet foods and one PetConfig a pet, in item-id order from 31.
/// </summary>
[System.Serializable]
public class PetConfigs
{
    // 宠物资源服务器
    public string ServerURL = "";
    // 宠物食物
    public PetFood[] m_PetFoodArr = new PetFood[0];
    // 宠物列表
    public List<PetConfig> m_Pets = new List<PetConfig>();

    /// <summary>
    /// 宠物总数: the number of pets in the table.
    /// </summary>
    [XmlIgnore]
    public int m_TotalPetCount
    {
        get { return m_Pets.Count; }
    }
}
