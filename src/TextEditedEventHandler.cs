namespace SynoDor;

/// <summary>
/// Raised with the text box's change when a barcode's text is edited in place.
/// </summary>
internal delegate void TextEditedEventHandler(object sender, System.Windows.Controls.TextChangedEventArgs e);
