namespace SynoDor;

/// <summary>
/// A combo item for a MergePrintQuantity value.
/// </summary>
internal class BigComboWithMergePrintQuantity : BigComboValueWithImage<MergePrintQuantity>
{
    public BigComboWithMergePrintQuantity(string title, string description, string imageFileInIconsFolder, MergePrintQuantity enumValue)
        : base(title, description, imageFileInIconsFolder, enumValue)
    {
    }
}
