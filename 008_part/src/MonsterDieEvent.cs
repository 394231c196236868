/// <summary>
/// Event named MONSTER_DIE_EVENT that is built from either a MonsterControl or an
/// ObstacleComponent. Each constructor sets only its own field, so the other stays null, and type
/// is never set by either constructor.
/// </summary>
class MonsterDieEvent : GameEvent
{
    public const string name = "MONSTER_DIE_EVENT";
    public MonsterControl monsterCtrl;

    public ObstacleComponent obstacleComp;

    public StatisticsType type;

    public MonsterDieEvent(MonsterControl monsterCtrl) : base(name)
    {
        this.monsterCtrl = monsterCtrl;
    }


    public MonsterDieEvent(ObstacleComponent obstacleComp) : base(name)
    {
        this.obstacleComp = obstacleComp;
    }
}
