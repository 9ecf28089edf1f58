using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace SynoDor;

/// <summary>
/// The Control Source box above the canvas. It shows the selection's ControlSource with its
/// [Column] placeholders marked; when the user commits an edit (Enter, or leaving the box) the
/// text goes to TheMainWindow.SetControlSource, one undo step for the selected objects. Escape
/// drops the edit.
/// </summary>
internal class TokenizingControl : UserControl
{
    // The same placeholder pattern as ParseData.
    private static readonly Regex TokenRegex = new(@"\[(.*?)\]");
    private static readonly Brush TokenForeground = Brushes.DarkBlue;
    private static readonly Brush TokenBackground = CreateTokenBackground();

    private readonly TextBox _textBox = new()
    {
        MinWidth = 300,
        VerticalContentAlignment = VerticalAlignment.Center
    };

    // Shown over the TextBox while it has no focus. It lets clicks through to the TextBox, and its
    // runs keep the TextBox's font, so the text stays where the caret will be.
    private readonly TextBlock _tokenView = new()
    {
        IsHitTestVisible = false,
        VerticalAlignment = VerticalAlignment.Center,
        Margin = new Thickness(3, 0, 3, 0),
        TextTrimming = TextTrimming.CharacterEllipsis
    };

    // The text last set or committed; an edit is sent only when the box differs from it.
    private string _text = "";

    public TokenizingControl()
    {
        Content = new Grid { Children = { _textBox, _tokenView } };

        _textBox.GotFocus += (sender, e) => ShowTokens(false);
        _textBox.LostFocus += TextBoxOnLostFocus;
        _textBox.KeyDown += TextBoxOnKeyDown;
        ShowTokens(true);
    }

    /// <summary>
    /// Shows text (null counts as empty). With notify the text is also set on the selection, as if
    /// the user had entered it.
    /// </summary>
    public void SetText(string text, bool notify)
    {
        _text = text ?? "";
        _textBox.Text = _text;
        ShowTokens(!_textBox.IsFocused);
        if (notify) TheMainWindow.SetControlSource.Execute(_text, this);
    }

    private void TextBoxOnKeyDown(object sender, KeyEventArgs e)
    {
        switch (e.Key)
        {
            case Key.Enter:
                Commit();
                e.Handled = true;
                break;
            case Key.Escape:
                _textBox.Text = _text;
                e.Handled = true;
                break;
        }
    }

    private void TextBoxOnLostFocus(object sender, RoutedEventArgs e)
    {
        Commit();
        ShowTokens(true);
    }

    private void Commit()
    {
        if (_textBox.Text == _text) return;
        _text = _textBox.Text;
        TheMainWindow.SetControlSource.Execute(_text, this);
    }

    /// <summary>
    /// With show, the TextBox text is made invisible and the marked copy is shown over it;
    /// otherwise the plain TextBox is shown for editing.
    /// </summary>
    private void ShowTokens(bool show)
    {
        if (!show)
        {
            _tokenView.Visibility = Visibility.Collapsed;
            _textBox.ClearValue(ForegroundProperty);
            return;
        }

        var text = _textBox.Text;
        _tokenView.Inlines.Clear();
        var position = 0;
        foreach (Match token in TokenRegex.Matches(text))
        {
            if (token.Index > position)
                _tokenView.Inlines.Add(new Run(text.Substring(position, token.Index - position)));
            _tokenView.Inlines.Add(new Run(token.Value) { Foreground = TokenForeground, Background = TokenBackground });
            position = token.Index + token.Length;
        }
        if (position < text.Length)
            _tokenView.Inlines.Add(new Run(text.Substring(position)));

        _textBox.Foreground = Brushes.Transparent;
        _tokenView.Visibility = Visibility.Visible;
    }

    private static Brush CreateTokenBackground()
    {
        var brush = new SolidColorBrush(Color.FromRgb(0xD6, 0xE8, 0xFA));
        brush.Freeze();
        return brush;
    }
}
