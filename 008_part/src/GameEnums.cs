/// <summary>
/// Gameplay enumerations for AI, bullets, obstacles, animation events, modes, states and lanes.
/// Most members take implicit values counting up from zero.
/// </summary>
public enum AIType
{
	忽略,
	普通,
	道具,
}

public enum ATMSHOWSTEP
{
	召唤前展示奥特曼,
	依次展示奥特曼,
	奥特曼技能展示,
	没买恢复正常,
}

public enum ActiveType
{
	无,
	主角距离,
	主角碰撞,
	障碍碰撞,
}

public enum AnimatorEventType
{
	Turn_Left,
	Turn_Right,
	Jump,
	HighJump,
	Roll,
	Hurt,
	Dead,
	Resurrection,
	SpeedChange,
	Rise_To_Air,
	Fall_To_Ground,
	Use_Skill,
	Pet_Idle,
	Role_Idle,
	Need_Pet,
	Mission_Success,
	Mission_Failed,
	HitEnemy,
	RollLoop,
	收起支架,
	伸出支架,
	Up轴转向,
	从跑到待机,
	上坦克,
	人物反向,
	人物正向,
	飞行漂浮待机,
}

public enum BossAttackType
{
	/// <summary>
	/// Starting at 1 makes 近身攻击 2 and 制造障碍 3, so no member has the value 0, which is the enum's
	/// default value.
	/// </summary>
	释放技能 = 1,
	近身攻击,
	制造障碍,
}

public enum BuffPropType
{
	/// <summary>
	/// Also starts at 1, so 红包 is 7 and no member is 0.
	/// </summary>
	跟踪导弹 = 1,
	护盾,
	香蕉皮,
	加速器,
	大水泡,
	飞碟,
	红包,
}

public enum BulletEmitterType
{
	单粒子弹,
	自由方向弹幕,
	水平旋转弹幕,
}

public enum BulletOwner
{
	玩家,
	怪物,
	/// <summary>
	/// Enemy and 怪物 are the same value, 1, so a comparison against either one matches both.
	/// </summary>
	Enemy = 怪物,
}

public enum BulletType
{
	直线,
	跟踪导弹,
	闪电链,
	激光,
	抛物线,
	曲折移动,
	分裂,
	升高再直线,
	水平曲线,
	直线销毁,
	曲线,
	/// <summary>
	/// These four are aliases and add no new values: 紫色直接扔 is 10, 直线抛物线 is 4, 绿色直线左右 is 8 and 白色直线
	/// is 0.
	/// </summary>
	紫色直接扔 = 曲线, 直线抛物线 = 抛物线, 绿色直线左右 = 水平曲线, 白色直线 = 直线,
}

public enum CPExMotionType
{
	无,
	等待,
}

public enum CameraParamType
{
	无,
	替换相机参数加自动恢复,
}

public enum CharacterStateType
{
	Running,
	SplineRun,
}

public enum CircleMoveType
{
	顺时针,
	逆时针,
}

public enum DISABLETYPE
{
	闪烁,
	倒计时,
}

public enum DropType
{
	无,
	收集物,
	道具,
	怪物,
}

public enum ExecuteType
{
	/// <summary>
	/// Values follow position, so inserting a member shifts every later number. That changes what a
	/// stored or Unity-serialized integer refers to.
	/// </summary>
	发送人物动画事件,
	发送其他动画事件,
	镜头切换,
	射击参数变化,
	简单出怪,
	复杂出怪,
	分叉路选择,
	显示坦克,
	结束后是否用坦克,
	停下来消灭特定怪物,
	修改人物移动速度,
	启动摄像机展示,
	结束后是否允许开火,
	允许开火,
	切换到自由射击,
	触发移动,
	恢复摄像机参数,
	人物反向,
	人物正向,
	反向跑,
	慢镜头,
	生成飞行怪,
	显示障碍方案,
	人物停止,
	正向跑,
	结束复杂生怪,
	震屏,
	开始跑酷,
	开始射击,
	开启人物随引导线旋转,
	关闭人物随引导线旋转,
	跟随人物移动,
	停止开火,
	停止射击镜头拉近效果,
	启用射击镜头拉近效果,
	关卡结束,
	发送怪物状态机事件,
	射击不检测无UV路段,
	射击检测无UV路段,
	相机淡入,
	相机淡出,
	修改路径ID,
	展示大礼包,
	开启镜头模糊,
	关闭镜头模糊,
	清除人物身后怪物,
	显示BOSS预警,
	跑酷新手引导,
	射击新手引导,
	结束跑酷新手引导,
	发送游戏中日志,
}

public enum GameMode
{
	None,
	NormalRun,
	SplineRun,
	RunAndScroll,
	Defense,
	Fly,
	HighJump,
	MonkeyJump,
	Acc,
	Titan,
	BossFly,
	Guide,
	DriveTiger,
	PassCGing,
}

public enum GameState
{
	None,
	Start,
	Pause,
	Running,
	Die,
	Resume,
	LevelComplete,
}

public enum GroundType
{
	Normal,
	IsLoading,
	Rainbow,
	Boss,
	Tutorial,
}

public enum HELPNPCType
{
	助战机甲,
	助战果宝,
}

public enum InputMode
{
	FourDirect,
	CutTarget,
}

public enum LocalMoveType
{
	相对主角移动,
	相对父对象移动,
}

public enum MechNpcStats
{
	停止,
	待机,
	移动,
	攻击,
	死亡,
	开场,
}

public enum MonsterAttakType
{
	近战,
	远程,
	/// <summary>
	/// Aliases: 近战攻击 is 0 and 远程攻击 is 1.
	/// </summary>
	近战攻击 = 近战, 远程攻击 = 远程,
}

public enum ObstacleAnimType
{
	无,
	待机循环,
	待机循环加距离触发,
	播放一次加距离触发,
	距离触发加待机循环,
	待机循环加碰撞触发,
	随机动画,
}

public enum ObstacleAudioType
{
	无,
	无限循环,
	动画触发,
	碰撞触发,
	距离触发,
}

public enum ObstacleAwardType
{
	手动摆放,
	物体位置,
}

public enum ObstacleContainerType
{
	两点移动,
	曲线移动,
}

public enum ObstacleEndPointsMode
{
	AUTO,
	AUTOCLOSED,
	EXPLICIT,
}

public enum ObstacleMoveTriggerType
{
	出现后移动,
	碰撞后移动,
}

public enum ObstacleMoveType
{
	静态障碍,
	两点移动,
	原地漂浮,
	曲线移动,
	向目标移动,
	圆形移动,
	折线移动,
	主相机曲线移动,
}

public enum ObstacleOrientationMode
{
	NODE,
	TANGENT,
}

public enum ObstacleWrapMode
{
	ONCE,
	LOOP,
}

public enum PlayerAction
{
	SwipeRight,
	ShowFog,
	ForbidSkill,
	CanUseSkill,
	TestPet,
	ChangeMoveDirect,
	StopAndDefense,
	ChangeHorizen,
	CreateGameObject,
	RollTillStop,
	StopRoll,
	DecreaseNPCDistance,
	ChangeSkyboxMat,
}

public enum Position
{
	Middle,
	Left,
	Right,
}

public enum PropSpawnType
{
	Magnet,
	Flyer,
	Shield,
	PetItem,
	SkillItem,
	DoubleDamege,
}

public enum RoadPos
{
	左道,
	中道,
	右道,
}
