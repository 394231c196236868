/// <summary>
/// Three grades B, A and S valued 0 to 2, with Common, Elite and Epic as aliases for them.
/// </summary>
public enum PetEvoQuality
{
    B,
    A,
    S,
    Common = B,
    Elite = A,
    Epic = S,
}
