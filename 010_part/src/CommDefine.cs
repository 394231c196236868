/// <summary>
/// Currency is 0 and Money is 2. The value 1 is unused.
/// </summary>
public enum PayType { Currency, Money = 2, none = 3 } //支付使用的货币类型： 0-游戏币， 2-钻石

public enum ThrowDirection { 向左抛出, 向右抛出, 左右随机 }
