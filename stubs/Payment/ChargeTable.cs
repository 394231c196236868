// Stand-in for the billing SDK's charge-table types (an outside service): the entries
// PaymentManager's lookups answer (its table is empty).
using System.Collections.Generic;

public enum ChargeType { CHARGE, CONSUMABLE_CURRENCY, gift, giftBag }

public class chargeConfig
{
    public int chargeId;
    public float money;
    public string desc;
    public bool isGift;
}

public class ChargeItem
{
    public List<ChargeItemContent> content = new List<ChargeItemContent>();
}

public class ChargeItemContent
{
    public int chargeId;
}
