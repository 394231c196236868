// Stand-in for the billing SDK behind PaymentManager (an outside service): it answers that
// nothing is paid and that the player is not an operator's user.
public class PaymentManager
{
    public static readonly PaymentManager instance = new PaymentManager();
    public readonly PaymentSdk paymentSdk = new PaymentSdk();
}

public class PaymentSdk
{
    public bool isCUCard() { return false; }
}
