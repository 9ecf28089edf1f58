namespace SynoDor;

/// <summary>
/// MSI Plessey check digits: none, one mod 10, or two mod 10. Saved as an int in documents: never reorder.
/// </summary>
internal enum MsiPlesseyCheckDigitOptions
{
    None = 0,
    Mod10 = 1,
    Mod1010 = 2,
}
