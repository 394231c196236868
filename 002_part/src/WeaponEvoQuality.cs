/// <summary>
/// 武器进化外观: the look a weapon model shows for its evolution stage (UIWeaponModelController).
/// Stage 1 shows Common, later stages Common2.
/// </summary>
public enum WeaponEvoQuality
{
    Common,
    Common2,
}
