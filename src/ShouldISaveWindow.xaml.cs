using System.Windows;

namespace SynoDor;

/// <summary>
/// Asks whether to save a changed document before it closes. DialogResult true lets the close go
/// on (after saving when Save is true); Cancel or the window's close box gives false and keeps
/// the document open.
/// </summary>
internal partial class ShouldISaveWindow
{
    public bool Save { get; private set; }

    public ShouldISaveWindow(string message)
    {
        InitializeComponent();
        messageTextBlock.Text = message;
    }

    private void SaveButton_Click(object sender, RoutedEventArgs e)
    {
        Save = true;
        DialogResult = true;
    }

    private void DontSaveButton_Click(object sender, RoutedEventArgs e)
    {
        Save = false;
        DialogResult = true;
    }
}
