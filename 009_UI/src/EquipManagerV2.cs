using UnityEngine;

/// <summary>
/// 武器管理: the weapons. A weapon's model is the view Resources/Equip/id, made under the parent
/// given.
/// </summary>
public class EquipManagerV2
{
    private static EquipManagerV2 _instance;
    public static EquipManagerV2 instance
    {
        get
        {
            if (_instance == null)
                _instance = new EquipManagerV2();
            return _instance;
        }
    }

    public GameObject GetEquipModel(int equipId, Transform parent = null)
    {
        GameObject model = Object.Instantiate(Resources.Load<GameObject>("Equip/" + equipId), parent, false);
        model.name = equipId.ToString();
        return model;
    }
}
