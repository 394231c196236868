/// <summary>
/// Seven states, Idle through Upgrade, valued 0 to 6 in declaration order.
/// </summary>
public enum ArmorAnimatorState
    {
        Idle,
        Tap,
        Feed,
        Boat,
        Born,
        Hungry,    
        Upgrade,
    }
