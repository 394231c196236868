/*
 * Event that UIArmorManager.AddUpgradeCount dispatches under Evt_Tag; it carries the weapon id.
 */
using UnityEngine;

public class OnArmorUpgradeEvent : GameEvent {
    public const string Evt_Tag = "OnEquipmentUpgradeEvent";
    public int EquipId;

    public OnArmorUpgradeEvent(int _EquipId) : base (Evt_Tag) {
        EquipId = _EquipId;
    }
}
