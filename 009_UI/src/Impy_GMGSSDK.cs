/*
 * Implements the SDK callback interface with fixed answers. Server data, UI mode, mail count, page
 * jumps and tips are only logged, while the level, score and user-data queries return constant
 * values no matter how often they are called.
 */
using System.Collections.Generic;
using UnityEngine;

public class Impy_GMGSSDK : SDKCallback
{
    public void OnGotServerData(string data, List<GRewardItem> items)
    {
        Debug.LogError("OnGotServerData:"+ data);
    }

    public void UseUIMode(int modeId)
    {
        Debug.LogError("UseUIMode:"+modeId);
    }

    public void OnMailCountChanged(int count)
    {
        Debug.LogError("onMailCountChanged:" + count);
    }

    /**
    * 获取游戏等级的回调接口。第1次游戏完成后发起第1次调用，第2次游戏完成后发起第2次调用，以此类推
    *
    * @param isMax 从游戏等级记录中指定是否取最大值。true：取最大值；false：取最后一次记录值
    * @return 取得的游戏等级记录
    */
    public int GetGameLevel(bool isMax)
    {
        // Returns 1 whether isMax is true or false.
        return 1;

    }

    /**
    * 获取游戏得分的回调接口。第1次游戏完成后发起第1次调用，第2次游戏完成后发起第2次调用，以此类推
    *
    * @return 当前时间段内的最大得分
    */
    public int GetMaxScore()
    {
        return 0;

    }

    /**
     * 获取游戏数据的回调接口。在游戏准备开始时回调一次
     *
     * @return 用户保存的游戏数据
     */
    public string GetUserData()
    {
        // Every call returns this same preset string; no saved data is read.
        string message = "100_1_5,101_1_3,102_1_1,103_0_0,104_0_0";//皮肤：id_lv；宠物：id_evo_cultivate
        return message;

    }

    /**
     * SDK业务中需要跳转到其他页面的情况下会回调
     *
     * @param data 游戏内部需要处理的协议内容
     */
	public void JumpPage(string data)
	{

        Debug.LogError("JumpPage(有需求的时候才需要实现该接口):" + data);
    }

    /**
     * 显示tips的回调接口
     *
     * @param tip 需要显示的tip信息
     */
	public void ShowTips(string tip)
	{
        Debug.LogError("ShowTips:" + tip);

    }
}
