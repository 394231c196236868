/// <summary>
/// A listener of GameEventDispatcher: the sender and the event.
/// </summary>
public delegate void OnGameEvent(object sender, GameEvent evt);
