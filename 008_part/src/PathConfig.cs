/*
 * Shared string constants: two tip texts, three sprite names, and resource path prefixes for
 * player, mech, pet, skateboard, driver and NPC models.
 */
using UnityEngine;

/// <summary>
/// 路径配置都放置在这里
/// </summary>
public class PathConfig{
    /// <summary>
    /// As const, each value is copied into the code that uses it at compile time, so a change needs
    /// a rebuild of every referencing assembly.
    /// </summary>
    public const string RESURRECTUI_UPGRADE_TIP = "人家需要更厉害的船啦！";
	public const string RESURRECTUI_RESURRECT_TIP = "动感超人，快救救我！";

	public const string GAMERUNUI_BINGGANHE_SPRITENAME = "binggan";
	public const string GAMERUNUI_HANBAO_SPRITENAME = "hanbao";
	public const string GAMERUNUI_XUEGAO_SPRITENAME = "xuegao";

    //加载角色
    public const string PLAYER_MODEL_RESOURCE_PATH = "Players/Player_";
    //加载机甲
	public const string MECH_MODEL_RESOURCE_PATH = "Mechs/";
    //加载宠物
	public const string PET_MODEL_RESOURCE_PATH = "Players/Pets/Pet_";
    //加载滑板
	public const string SKAKEBOARD_MODEL_RESOURCE_PATH = "Players/Skateboard/Skateboard_";

	public const string DRIVER_MODEL_RESOURCE_PATH = "Players/Driver/Driver_";

	public const string NPC_MODEL_RESOURCE_PATH = "Npc/Npc_";
}
