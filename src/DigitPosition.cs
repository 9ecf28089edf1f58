namespace SynoDor;

/// <summary>
/// A group of human-readable digits of a UPC or EAN barcode: the module positions it spans, how
/// many digits it holds, its alignment ('L', 'C' or 'R') and its size ('N' normal, 'S' small).
/// </summary>
internal class DigitPosition
{
    public double Left { get; set; }
    public double Right { get; set; }
    public int NumDigits { get; set; }
    public char Alignment { get; set; }
    public char DigitSize { get; set; }
}
