/// <summary>
/// Contract for a main-camera getter and two store-purchase overloads, by id or Item.
/// </summary>
public interface RowingUIInterface
{
	UnityEngine.Camera GetMainCamera();

	void PayBuyStoreGoods(int goodsId);

	void PayBuyStoreGoods(Item goodsId);
}
