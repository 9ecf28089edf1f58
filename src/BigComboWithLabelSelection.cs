namespace SynoDor;

/// <summary>
/// A combo item for a LabelSelection value.
/// </summary>
internal class BigComboWithLabelSelection : BigComboValueWithImage<LabelSelection>
{
    public BigComboWithLabelSelection(string title, string description, string imageFileInIconsFolder, LabelSelection enumValue)
        : base(title, description, imageFileInIconsFolder, enumValue)
    {
    }
}
