/// <summary>
/// A callback with one result flag.
/// </summary>
public delegate void CallBack_Void_B(bool result);
