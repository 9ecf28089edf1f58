namespace SynoDor;

/// <summary>
/// Which colour a ColorDropDownButton sets.
/// </summary>
internal enum WhichColorGallery
{
    TextColor,
    BackgroundColor,
    OutlineColor,
    BarcodeColor,
}
