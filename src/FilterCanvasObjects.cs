namespace SynoDor;

/// <summary>
/// Which of the selected objects an undo acts on.
/// </summary>
internal enum FilterCanvasObjects
{
    All,
    HaveFontProperties,
    TextObjectOnly,
    DataCapable,
    ShapeObject,
    AnyBarcode,
    ShowBarcodeText,
    SupportsUpcEanAddOn,
}
