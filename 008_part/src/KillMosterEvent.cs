/// <summary>
/// 杀怪事件 (G_DataType.KillMonsterEvent): a monster was killed; isShoot when the kill came in
/// shoot mode, which counts for the game panel's combo.
/// </summary>
public class KillMosterEvent : GameEvent
{
    public bool isShoot;

    public KillMosterEvent(bool isShoot) : base(G_DataType.KillMonsterEvent.ToString())
    {
        this.isShoot = isShoot;
    }
}
