/*
 * Holds the role level needed before each of the five upgradable properties unlocks.
 */
using UnityEngine;

public class PropertyUnlockLevel 
{
	public int attackUnlockLevel;
	public int critRateUnlockLevel;
	public int critDemageUnlockLevel;
	public int propDuratuonUnlockLevel;
	public int coinAdditionUnlockLevel;	
}
