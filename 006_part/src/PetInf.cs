/// <summary>
/// Host services the pet code calls: adding currency, a payment that reports back through a
/// callback, notices, and skill names and cooldowns by pet and evolution level.
/// </summary>
public interface PetInf
{
	void AddCoin() ;
	
	void AddDiamond();
	
	void StartPay(PetPayReason reason, int itemId, int num, CallBack_Void callBack);
	
	void ShowNoticeUI(string message, int itemId, int depth);
	
	string GetSkillName(int petId);
	
	float GetSkillCDTime(int petid, int evoLevel);
	
	void PlayTenChouStart();
	
	void PlayDanChouEnd();
	
	void PlaySelectPet(int petId);
	
	void SetShowSpecialUserBuyItem(int _itemId, PayReason _reson);
}
