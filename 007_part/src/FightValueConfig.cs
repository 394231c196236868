/*
 * Splits four comma-separated number strings into arrays and reads values from them by 1-based
 * level. InitData must run first; until then the arrays are null and every getter throws.
 */
using System;

public class FightValueConfig
{
	public int RoleId;
	public string BaseValue;
	public string PetAddition;
	public string DeviceAddition;
	public string WeaponAddition;

	private string[] base_value;
	private string[] pet_addition;
	private string[] device_addition;
	private string[] weapon_addition;

	public float GetTotalValue()
	{
		// Each array's own length is passed as the level, so this sums the last entry of each
		// list; for example, BaseValue "10,20,30" contributes 30.
		float value = GetBaseValue(base_value.Length)+ 
					GetPetAddition(pet_addition.Length)+
					GetDeviceAddition(device_addition.Length)+ 
					GetWeaponAddition(weapon_addition.Length);

		return value;
	}

	public void InitData()
	{
		base_value = BaseValue.Split(',');
		pet_addition = PetAddition.Split(',');
		device_addition = DeviceAddition.Split(',');
		weapon_addition = WeaponAddition.Split(',');
	}

	public float GetBaseValue (int RoleLevel)
	{
		return float.Parse(base_value[RoleLevel-1]);
	}

	public float GetPetAddition (int PetLevel)
	{
		return float.Parse(pet_addition[PetLevel-1]);
	}

	public float GetDeviceAddition (int DeviceLevel)
	{
		return float.Parse(device_addition[DeviceLevel-1]);
	}

	public float GetWeaponAddition (int WeaponLevel)
	{
		return float.Parse(weapon_addition[WeaponLevel-1]);
	}


}
