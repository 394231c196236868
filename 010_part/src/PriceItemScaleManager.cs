using UnityEngine;

/// <summary>
/// 受合体影响后的大小
/// </summary>
public class PriceItemScaleManager : MonoBehaviour {

    public static PriceItemScaleManager instance;

    void Awake()
    {
        // Last instance to wake wins, like the other single-instance managers here.
        instance = this;

    }

    /// <summary>
    /// 没有折扣时大小
    /// </summary>
    public float m_PriceItemMoneyScale = 1f;

    /// <summary>
    /// 有折扣时大小
    /// </summary>
    public float m_PriceItemScale = 0.6f;
}
