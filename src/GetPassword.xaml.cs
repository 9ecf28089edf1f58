/*
 * Modal password prompt: callers may set the title with SetTitle, and after OK sets DialogResult
 * to true, read the typed text from Password.
 */
using System.Windows;

namespace SynoDor;

public partial class GetPassword
{
    public string Password { get; private set; }

    public void SetTitle(string title)
    {
        titleTextBlock.Text = title;
    }

    public GetPassword()
    {
        InitializeComponent();
        passwordBox.Focus();
    }

    private void OKButton_Click(object sender, RoutedEventArgs e)
    {
        Password = passwordBox.Password;
        DialogResult = true;

    }

}
