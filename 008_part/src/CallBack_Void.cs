/// <summary>
/// A callback with no arguments.
/// </summary>
public delegate void CallBack_Void();
