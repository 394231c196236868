/*
 * Serializable buff settings: a starting bonus plus a per-level increment, defaulting to 0.05 and
 * 0.005.
 */
using System;

[Serializable]
public class PetBuff
{
    // Id
    public int m_Id = 0;
    // Description
    public String m_Description = "金币获取增加";
    // 初始加成
    public float m_InitBonus = 0.05f;
    // 每升一级的加成
    public float m_BonusIncrement = 0.005f;
}
