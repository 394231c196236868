/*
 * Holds inspector-set references to the run screen's pause, shield, magnet and skill buttons and
 * its coin label.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameRunLevelUI : MonoBehaviour
{
    public Button pauseBtn;

    public Button shieldBtn;    //护身符按钮

    public Button magnetBtn;    //磁铁按钮

    public Button equipSkillBtn;   //装备技能按钮、

    public Text CoinLabel;        //金币数量
}
