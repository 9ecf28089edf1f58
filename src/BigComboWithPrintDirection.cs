namespace SynoDor;

/// <summary>
/// A combo item for a PrintDirection value.
/// </summary>
internal class BigComboWithPrintDirection : BigComboValueWithImage<PrintDirection>
{
    public BigComboWithPrintDirection(string title, string description, string imageFileInIconsFolder, PrintDirection enumValue)
        : base(title, description, imageFileInIconsFolder, enumValue)
    {
    }
}
