/// <summary>
/// 游戏事件: an event dispatched by name through GameEventDispatcher.
/// </summary>
public class GameEvent
{
    public string name;

    public GameEvent()
    {
    }

    public GameEvent(string name)
    {
        this.name = name;
    }
}
