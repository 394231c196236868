// Stand-in for the operator SDK behind AldeniaManager (an outside service): the player is not the
// operator's user.
public class AldeniaManager
{
    public static readonly AldeniaManager instance = new AldeniaManager();
    public readonly AldeniaSDK aldeniaSDK = new AldeniaSDK();
}

public class AldeniaSDK
{
    public bool IsCU() { return false; }
}
