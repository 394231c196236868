/*
 * Lazily created singleton that adds up gameplay bonuses from the player's role (RoleManager), the
 * pet currently on the boat (PetManager) and VIP buff strings (VipManager). Score, shield-time and
 * magnet-time totals each combine one role value with GetPetBuffAdd for a fixed buff id. The VIP
 * methods parse a config string, strip a trailing "%", and add the parsed value to a caller-owned
 * accumulator passed by ref.
 */
using UnityEngine;

internal class AdditionManager
{
    private static AdditionManager _instance;
    /// <summary>
    /// Created on the first read of this property, and every later read returns that same object.
    /// </summary>
    public static AdditionManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AdditionManager();
            }
            return _instance;
        }
    }

    public float GetCoinPercentAddition()
    {
        float ret = 0;
        Debug.Log(" role addition is " + RoleManager.instance.PlayerSingleRoundCoinAdd());
        Debug.Log("");
        return ret;
    }

    /// <summary>
    /// Adds the role's score bonus to the on-board pet's bonus, which counts only if that pet's
    /// buff id is 2.
    /// </summary>
    public float GetScorePercentAddition()
    {
        float ret = 0;
        ret += RoleManager.instance.PlayerScoreAdd();

        ret += GetPetBuffAdd(2);
        return ret;
    }

    /// <summary>
    /// Shield and magnet use the same role prop-time bonus and differ only in the pet buff id they
    /// accept (3 here, 4 for magnet).
    /// </summary>
    public float GetShieldTimeAddition()
    {
        float ret = 0;
        ret += RoleManager.instance.PlayerUserPropTimeAdd();
        ret += GetPetBuffAdd(3);
        return ret;
    }

    public float GetMagnetTimeAddition()
    {
        float ret = 0;
        ret += RoleManager.instance.PlayerUserPropTimeAdd();
        ret += GetPetBuffAdd(4);
        return ret;
    }

    public float ItemDropAddition()
    {
        float ret = 0;
        //抛物品加成
        ret += RoleManager.instance.PlayerItemDropAdd();
        return ret;
    }

    /// <summary>
    /// Returns 0 when no pet is on board (m_OnBoatPetId is -1) or when the pet's buff is not
    /// buffId. Otherwise it returns the pet's bonus for its current evolution level.
    /// </summary>
    private float GetPetBuffAdd(int buffId)
    {
        PetManager pmr = PetManager.SharedPetManager();
        int petId = pmr.m_OnBoatPetId;
        if (petId == -1 || pmr.GetPetBuff(petId).m_Id != buffId)
        {
            return 0;
        }
        return pmr.GetPetAttribute(petId).GetBuffBonus(pmr.GetPetAttribute(petId).m_EvoLevel);
    }

    /// <summary>
    /// Adds to additioner only when the VIP string's form (ending in "%" or not) matches isPercent,
    /// and only when the number parses. An unparsable value leaves additioner unchanged.
    /// </summary>
    public void AddVipCoinAddition(ref float additioner,bool isPercent)
    { 
        string str= VipManager.instance.getBuffCoinAdd();
        string strNoPersent = "";
        bool isP;
        if(str.Substring(str.Length-1) == "%")
        {
            strNoPersent = str.Substring(0, str.Length - 1);
            isP = true;
        }
        else
        {
            strNoPersent = str;
            isP = false;
        }
        float strF =0;
        if(float.TryParse(strNoPersent,out strF))
        {
            // Example: "15%" with isPercent true adds 15 / 100 = 0.15.
            if (isP == isPercent && isPercent)
            {
                additioner += strF / 100;
            }
            else if (isP == isPercent && (!isPercent))
            {
                additioner += strF / 100;
            }

        }
    }

    /// <summary>
    /// Same parsing and matching rule as AddVipCoinAddition, applied to the VIP score buff string.
    /// </summary>
    public void AddVipScoreAddition(ref float additioner, bool isPercent)
    {
        string str = VipManager.instance.getBuffScoreAdd();
        string strNoPersent = "";
        bool isP;
        if (str.Substring(str.Length - 1) == "%")
        {
            strNoPersent = str.Substring(0, str.Length - 1);
            isP = true;
        }
        else
        {
            strNoPersent = str;
            isP = false;
        }
        float strF = 0;
        if (float.TryParse(strNoPersent, out strF))
        {
            if (isP == isPercent && isPercent)
            {
                additioner += strF / 100;
            }
            else if (isP == isPercent && (!isPercent))
            {
                additioner += strF / 100;
            }

        }
    }
}
