
/// <summary>
/// Directions for a throw: to the left, to the right, or random between them.
/// </summary>
public enum ThrowDirection { 向左抛出, 向右抛出, 左右随机 }
