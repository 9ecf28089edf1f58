namespace SynoDor;

/// <summary>
/// Where a UPC or EAN symbology places its human-readable digits, in modules along the symbol.
/// </summary>
internal interface IBarcodeDigitOptions
{
    DigitPosition[] DigitPositionsFromTo { get; }
    int NumOutsideDigits { get; }
    double SpaceBetweenLeftDigitAndBarcode { get; }
    double StartPositionOfAddOn { get; }
    AddOnOptions AddOnType { get; }
    double TheWidthInNarrowBarsExcludingOutsideDigits { get; }
}
