namespace SynoDor;

/// <summary>
/// Code 11 check digits: none, chosen by length, C only, or C and K. Saved as an int in documents: never reorder.
/// </summary>
internal enum Code11CheckDigitOptions
{
    None = 0,
    Automatic = 1,
    One = 2,
    Two = 3,
}
