namespace SynoDor;

/// <summary>
/// Label manufacturers; the values are the Manufacturers ids of the label catalog.
/// </summary>
internal enum MfgEnum
{
    Other = 0,
    Custom = 4,
}
