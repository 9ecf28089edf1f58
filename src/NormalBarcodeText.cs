/*
 * Shows a barcode's human-readable text through two overlapping WPF children: a TextBlock that
 * shows the formatted text, and a TextBox that takes its place while the user edits the raw
 * control source. Every font, colour and decoration setter writes the same value to both controls,
 * while the getters read the TextBlock, so a print copy that hosts only the TextBlock still
 * reports its styling. StartEditing and StopEditing swap which control is visible and flip the
 * edit mode, which SizeOfContent and the TextChanged handler both consult, and each raises
 * TextEditModeChanged. Every layout pass measures both texts, and the owning object reads
 * SizeOfContent to size itself.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace SynoDor
{
    internal sealed class NormalBarcodeText : CommonBarcodeText
    {
        /// <summary>
        /// Set to ReadOnly by every constructor path; only StartEditing switches it to Editing and
        /// only StopEditing switches it back. It decides which control is shown and which cached
        /// size SizeOfContent reports.
        /// </summary>
        private TextEditMode _currentEditMode;
        /// <summary>
        /// Set only by the print copy constructor; such a copy hosts only the TextBlock and
        /// attaches no TextBox handlers.
        /// </summary>
        private readonly bool _printOnlyVersion;

        private Size _sizeOfTextBlockText;
        private Size _sizeOfTextBoxText;

        /// <summary>
        /// Kept apart from the controls' visibility: while editing, the TextBox stays shown
        /// whatever this holds, and StopEditing reads it to decide whether the TextBlock comes
        /// back.
        /// </summary>
        private bool _textVisible;
        /// <summary>
        /// Both decoration flags live in fields because the two share one TextDecorations
        /// collection, which each setter rebuilds from both flags.
        /// </summary>
        private bool _fontUnderline;
        private bool _fontStrikethrough;

        public event TextEditModeChangedEventHandler TextEditModeChanged;
        public event TextEditedEventHandler TextEdited;

        /// <summary>
        /// Every constructor sets this before calling UpdateTextFromBarcodeData, because
        /// SetDisplayTextFormat enumerates it and a null pattern would throw.
        /// </summary>
        private string TextFormat { get; set; }

        /// <summary>
        /// While editing, this reports the TextBox size so the element grows with what is typed.
        /// Otherwise a hidden text takes no space (0 by 0) and a visible one reports the TextBlock
        /// size. Assignments are ignored.
        /// </summary>
        public override Size SizeOfContent
        {
            get
            {
                if (_currentEditMode == TextEditMode.Editing) return _sizeOfTextBoxText;
                if (_printOnlyVersion && TextVisible) return _sizeOfTextBlockText;

                return !TextVisible ? new Size(0, 0) : _sizeOfTextBlockText;
            }
            protected set { }
        }

        /// <summary>
        /// This call makes the displayed text (TextBlock.Text and TextBox.Text) match the underlying data.
        /// </summary>
        public override void UpdateTextFromBarcodeData()
        {
            // The TextBox gets the unformatted input text and the TextBlock gets the display text
            // run through TextFormat; InvalidateMeasure then makes layout measure the new strings.
            _textBox.Text = _theBarcodeData.InputText;
            _textBlock.Text = SetDisplayTextFormat(_theBarcodeData.DisplayText, TextFormat);
            InvalidateMeasure();
        }

        private readonly TextBox _textBox = new TextBox();
        private readonly TextBlock _textBlock = new TextBlock();

        public override Color TextColor
        {
            // I try to keep both controls (TextBox and TextBlock) synced on their colors. A print
            // copy has only its TextBlock coloured, so the colour is read from there.
            get => ((SolidColorBrush)_textBlock.Foreground).Color;
            set
            {
                _textBlock.Foreground = new SolidColorBrush(value);
                _textBox.Foreground = new SolidColorBrush(value);
            }
        }

        public override bool TextVisible
        {
            get => _textVisible;
            set
            {
                _textVisible = value;

                // In read-only mode only the TextBlock can show. In editing mode the TextBox stays
                // visible and the TextBlock hidden, so the new value only takes effect at
                // StopEditing.
                if (_currentEditMode == TextEditMode.ReadOnly)
                {
                    _textBlock.Visibility = _textVisible ? Visibility.Visible : Visibility.Collapsed;
                    _textBox.Visibility = Visibility.Collapsed;
                }
                else
                {
                    _textBlock.Visibility = Visibility.Collapsed;
                    _textBox.Visibility = Visibility.Visible;
                }

                InvalidateMeasure();
                InvalidateVisual();
            }
        }

        public override string FontName
        {
            get => _textBlock.FontFamily.Source;
            set
            {
                // The name is compared with the TextBox font; an unchanged name skips rebuilding
                // both FontFamily objects and remeasuring.
                if (value == _textBox.FontFamily.Source) return;
                _textBlock.FontFamily = new FontFamily(value);
                _textBox.FontFamily = new FontFamily(value);
                InvalidateMeasure();
            }
        }

        public override double FontSizeInDIU
        {
            get => _textBlock.FontSize;
            set
            {
                if (_textBox.FontSize.IsEqualTo(value) && _textBlock.FontSize.IsEqualTo(value)) return;
                _textBlock.FontSize = value;
                _textBox.FontSize = value;
                InvalidateMeasure();
            }
        }

        public override double FontSizeInPoints => _textBlock.FontSize.DiuToPointSizeRounded();

        public override bool FontBold
        {
            get => _textBlock.FontWeight == FontWeights.Bold;
            set
            {
                // Returns early when the TextBox already has the requested weight; a TextBox
                // weight that is neither Bold nor Normal always falls through and is replaced.
                if ((_textBox.FontWeight == FontWeights.Bold && value) ||
                    (_textBox.FontWeight == FontWeights.Normal && !value))
                    return;

                var fw = value ? FontWeights.Bold : FontWeights.Normal;
                _textBlock.FontWeight = fw;
                _textBox.FontWeight = fw;

                InvalidateMeasure();
            }
        }

        public override bool FontItalic
        {
            get => _textBlock.FontStyle == FontStyles.Italic;
            set
            {
                if ((_textBox.FontStyle == FontStyles.Italic && value) ||
                    (_textBox.FontStyle == FontStyles.Normal && !value))
                    return;

                _textBlock.FontStyle = value ? FontStyles.Italic : FontStyles.Normal;
                _textBox.FontStyle = value ? FontStyles.Italic : FontStyles.Normal;

                InvalidateMeasure();
            }
        }

        public override bool FontUnderline
        {
            get => _fontUnderline;
            set
            {
                _fontUnderline = value;
                TextDecorationCollection tdc;
                // The collection is rebuilt from both flags, so switching one decoration keeps the
                // other. Example: with strikethrough already on, setting underline to true gives
                // Strikethrough plus Underline; with both off the decorations become null, which
                // clears them.
                if (_fontStrikethrough && _fontUnderline)
                    tdc = new TextDecorationCollection()
                    {
                        TextDecorations.Strikethrough, TextDecorations.Underline
                    };
                else if (_fontStrikethrough && !_fontUnderline)
                    tdc = new TextDecorationCollection()
                    {
                        TextDecorations.Strikethrough
                    };
                else if (!_fontStrikethrough && _fontUnderline)
                    tdc = new TextDecorationCollection()
                    {
                        TextDecorations.Underline
                    };
                else
                    tdc = null;

                _textBlock.TextDecorations = tdc;
                _textBox.TextDecorations = tdc;
            }
        }

        public override bool FontStrikethrough
        {
            get => _fontStrikethrough;
            set
            {
                _fontStrikethrough = value;
                TextDecorationCollection tdc;
                if (_fontUnderline && _fontStrikethrough)
                    tdc = new TextDecorationCollection()
                    {
                        TextDecorations.Underline, TextDecorations.Strikethrough
                    };
                else if (_fontUnderline && !_fontStrikethrough)
                    tdc = new TextDecorationCollection()
                    {
                        TextDecorations.Underline
                    };
                else if (!_fontUnderline && _fontStrikethrough)
                    tdc = new TextDecorationCollection()
                    {
                        TextDecorations.Strikethrough
                    };
                else
                    tdc = null;

                _textBlock.TextDecorations = tdc;
                _textBox.TextDecorations = tdc;
            }
        }

        /// <summary>
        /// Holds the TextBox and TextBlock for an editable text, or only the TextBlock for a print
        /// copy. VisualChildrenCount and GetVisualChild index into it.
        /// </summary>
        private VisualCollection _visualChildren;

        /// <summary>
        /// Normal constructor: used when the user creates a new normal barcode through the UI.
        /// </summary>
        public NormalBarcodeText(BarcodeData bcdata)
        {
            this._theBarcodeData = bcdata;
            this.TextFormat = "";
            UpdateTextFromBarcodeData();

            this.FontName = "Arial";
            // The default is 12 points, converted to the device-independent units the controls
            // use.
            this.FontSizeInDIU = (12.0).PointSizeToDiu();
            this.FontBold = false;
            this.FontItalic = false;
            this.FontUnderline = false;
            this.FontStrikethrough = false;
            this.TextColor = Colors.Black;
            this.TextVisible = true;

            CommonConstructorProps();
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="bcdata"></param>
        /// <param name="copyFrom"></param>
        /// <param name="forPrintOnly"></param>
        public NormalBarcodeText(BarcodeData bcdata, NormalBarcodeText copyFrom, bool forPrintOnly)
        {
            _theBarcodeData = bcdata;
            TextFormat = copyFrom.TextFormat;

            // A print copy takes the TextBlock's text and styling straight from the source instead
            // of rebuilding them from bcdata, and gets no TextBox child and no key or text
            // handlers.
            if (forPrintOnly)
            {
                _printOnlyVersion = true;
                _visualChildren = new VisualCollection(this)
                {
                    _textBlock
                };

                _textBlock.Text = copyFrom._textBlock.Text;
                _textBlock.FontSize = copyFrom._textBlock.FontSize;
                _textBlock.FontFamily = copyFrom._textBlock.FontFamily;
                _textBlock.FontStyle = copyFrom._textBlock.FontStyle;
                _textBlock.FontWeight = copyFrom._textBlock.FontWeight;
                _textBlock.Foreground = copyFrom._textBlock.Foreground;
                _textBlock.TextDecorations = copyFrom._textBlock.TextDecorations;
                // The flag fields are written directly, so the decoration getters match the
                // TextDecorations copied above without running the setters.
                _fontUnderline = copyFrom._fontUnderline;
                _fontStrikethrough = copyFrom._fontStrikethrough;
                _textBlock.Margin = new Thickness(0);
                _textBlock.Padding = new Thickness(2, 0, 2, 0);
                _textBlock.Background = Brushes.Transparent;
                _textBlock.Visibility = Visibility.Visible;
                // Edit mode is set before TextVisible so that the setter takes its read-only
                // branch and shows or collapses the TextBlock according to the copied flag.
                _currentEditMode = TextEditMode.ReadOnly;
                TextVisible = copyFrom.TextVisible;
            }
            else
            {
                // The editable copy reloads its text from bcdata, so it shows the new barcode data
                // rather than the source's displayed text.
                UpdateTextFromBarcodeData();
                this.CopyFontPropertiesFrom(copyFrom);
                TextVisible = copyFrom.TextVisible;
                CommonConstructorProps();
            }

        }

        /// <summary>
        /// Serialization constructor
        /// </summary>
        public NormalBarcodeText(BarcodeData bcdata, Serialization.DbSerializeItemProperties info)
        {
            _theBarcodeData = bcdata;
            // These keys match the ones DbSerialize writes; renaming a key on one side only stops
            // saved items from loading their value.
            TextFormat = info.GetString("TextFormat");
            UpdateTextFromBarcodeData();

            FontName = info.GetString("FontName");
            FontSizeInDIU = info.GetDouble("FontSizeInDIU");
            FontBold = info.GetBoolean("FontBold");
            FontItalic = info.GetBoolean("FontItalic");
            FontUnderline = info.GetBoolean("FontUnderline");
            FontStrikethrough = info.GetBoolean("FontStrikethrough");
            TextColor = info.GetColor("TextColor");

            TextVisible = info.GetBoolean("TextVisible");

            CommonConstructorProps();
        }

        /// <summary>
        /// Serialization method
        /// </summary>
        public override void DbSerialize(Serialization.DbSerializeItemProperties info)
        {
            // Each key must match the one read in the serialization constructor; the font size is
            // stored in device-independent units, not in points.
            info.AddValue("TextFormat", TextFormat);

            info.AddValue("FontName", FontName);
            info.AddValue("FontSizeInDIU", FontSizeInDIU);
            info.AddValue("FontBold", FontBold);
            info.AddValue("FontItalic", FontItalic);
            info.AddValue("FontUnderline", FontUnderline);
            info.AddValue("FontStrikethrough", FontStrikethrough);
            info.AddValue("TextColor", TextColor);
            info.AddValue("TextVisible", TextVisible);
        }

        // used to connect all constructors!
        private void CommonConstructorProps()
        {
            // The TextBox is added before the TextBlock, so the TextBlock is drawn above it where
            // the two overlap.
            _visualChildren = new VisualCollection(this)
            {
                _textBox,
                _textBlock
            };

            _textBox.BorderThickness = new Thickness(0);
            _textBox.Padding = new Thickness(0);
            _textBox.Margin = new Thickness(0);
            _textBox.Background = Brushes.Transparent;
            _textBox.TextWrapping = TextWrapping.NoWrap;
            _textBox.AcceptsReturn = false;
            // This replaces the transparent background set above with a white brush of alpha 220
            // out of 255, so the TextBox is mostly opaque while shown; freezing makes the brush
            // read-only.
            var textBoxBackground = new SolidColorBrush(Color.FromArgb(220, 255, 255, 255));
            textBoxBackground.Freeze();
            _textBox.Background = textBoxBackground;

            _textBlock.Margin = new Thickness(0);
            _textBlock.Padding = new Thickness(2, 0, 2, 0);

            _currentEditMode = TextEditMode.ReadOnly;

            // Load, size and text changes of the TextBox all request a new measure, so
            // SizeOfContent follows the typed text while editing.
            _textBox.Loaded += (sender, args) => InvalidateMeasure();
            _textBox.SizeChanged += (sender, args) => InvalidateMeasure();
            _textBox.TextChanged += (sender, args) =>
            {
                InvalidateMeasure();
                // Text written in read-only mode, by UpdateTextFromBarcodeData or by the cancel
                // path of StopEditing, is not reported as an edit.
                if (_currentEditMode == TextEditMode.Editing)
                {
                    TextEdited?.Invoke(this, args);
                }
            };
            _textBox.KeyDown += TextBox_KeyDown;

            _textBlock.Visibility = Visibility.Visible;
            _textBox.Visibility = Visibility.Collapsed;
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape cancels and Enter saves; other keys fall through to the TextBox.
            switch (e.Key)
            {
                case Key.Escape:
                    StopEditing(false);
                    return;
                case Key.Enter:
                    StopEditing(true);
                    return;
            }
        }

        public override void StartEditing()
        {
            // Editing works on the raw ControlSource, not on the formatted display text. It is
            // loaded before the mode changes, so loading it raises no TextEdited.
            _textBox.Text = TheBarcodeObject.ControlSource;
            _currentEditMode = TextEditMode.Editing;
            _textBlock.Visibility = Visibility.Collapsed;
            _textBox.Visibility = Visibility.Visible;

            // Focusing and then selecting all makes the first keystroke replace the whole control
            // source.
            _textBox.Focus();

            _textBox.SelectAll();

            InvalidateMeasure();

            // The event is raised only after the controls have switched, so handlers already see
            // the TextBox visible.
            TextEditModeChanged?.Invoke(this, new TextEditModeEventArgs(TextEditMode.Editing));
        }

        public override void StopEditing(bool saveChanges)
        {
            // A call made while not editing returns at once, so a repeated Escape or Enter writes
            // nothing and raises no second event.
            if (_currentEditMode != TextEditMode.Editing) return;

            // The mode goes back to read-only before the text is restored, so the cancel path's
            // write to the TextBox raises no TextEdited.
            _currentEditMode = TextEditMode.ReadOnly;
            _textBox.Visibility = Visibility.Collapsed;
            if (TextVisible)
                _textBlock.Visibility = Visibility.Visible;

            // Saving writes the typed text to the owner's ControlSource; cancelling puts the
            // ControlSource back into the TextBox and drops what was typed.
            if (saveChanges)
                TheBarcodeObject.ControlSource = _textBox.Text;
            else
                _textBox.Text = TheBarcodeObject.ControlSource;

            InvalidateMeasure();

            TextEditModeChanged?.Invoke(this, new TextEditModeEventArgs(TextEditMode.ReadOnly));
        }

        /// <summary>
        /// Return the text adjusted according to the text format set to this barcode text
        /// </summary>
        /// <param name="input"></param>
        /// <param name="format"></param>
        /// <returns></returns>
        private string SetDisplayTextFormat(string input, string format)
        {
            // Each '?' in the format takes the next input character and any other character is
            // copied as is; copying stops once the input runs out, and input left after the format
            // is appended. Example: format "??-??" with input "12345" builds "12-34" and then
            // appends "5", giving "12-345"; format "?-?" with input "1" stops before the dash and
            // gives "1". An empty format returns the input unchanged, and a null input throws.
            int inputLength = input.Length;
            int count = 0;
            string output = "";

            foreach (char c in format)
            {
                if (count >= inputLength)
                {
                    break;
                }

                if (c == '?')
                {
                    output += input[count++].ToString();
                }
                else
                {
                    output += c.ToString();
                }
            }

            if (count < inputLength)
            {
                output += input.Substring(count);
            }

            return output;
        }

        public override Size MeasureTextSize()
        {
            // we must measure both
            _sizeOfTextBlockText = MeasureTextSizeFor(_textBlock.Text);
            _sizeOfTextBoxText = MeasureTextSizeFor(_textBox.Text);
            // Both sizes are cached on every call because SizeOfContent switches between them by
            // edit mode without measuring again.
            return SizeOfContent;
        }

        // if they are empty strings, they cannot be measured yet!
        private Size MeasureTextSizeFor(string text)
        {
            // The bar character gives an empty text the height of one line and a small non-zero
            // width.
            if (string.IsNullOrEmpty(text))
                text = "|";

            // Only the TextBlock's font is read; the font setters write both controls alike, so
            // one measurement serves the TextBox text as well.
            var typeface = new Typeface(_textBlock.FontFamily, _textBlock.FontStyle, _textBlock.FontWeight, _textBlock.FontStretch, _textBlock.FontFamily);

            // +4 is added for safety
            var ft = new FormattedText(text, CultureInfo.InvariantCulture, FlowDirection.LeftToRight, typeface, _textBlock.FontSize, Brushes.Black);
            // The width adds the TextBox's left margin, padding and border, which
            // CommonConstructorProps sets to 0, plus 4. Example: text 50 wide gives 54. Trailing
            // spaces count, so a typed space widens the box.
            double width = ft.WidthIncludingTrailingWhitespace + _textBox.Margin.Left + _textBox.Padding.Left + _textBox.BorderThickness.Left + 4;
            return new Size(
                Math.Max(0, width),
                Math.Max(0, ft.Height));
        }

        // called by the WPF layout process
        protected override Size MeasureOverride(Size availableSize)
        {
            MeasureTextSize();
            return SizeOfContent;
        }

        // called by the WPF layout process
        protected override Size ArrangeOverride(Size finalSize)
        {
            MeasureTextSize();

            // A print copy has no TextBox child, so only the TextBlock is arranged; otherwise both
            // sit at the origin and overlap, each at its own measured size.
            if (_printOnlyVersion)
            {
                _textBlock.Arrange(new Rect(0, 0, _sizeOfTextBlockText.Width, _sizeOfTextBlockText.Height));
            }
            else
            {
                _textBox.Arrange(new Rect(0, 0, _sizeOfTextBoxText.Width, _sizeOfTextBoxText.Height));
                _textBlock.Arrange(new Rect(0, 0, _sizeOfTextBlockText.Width, _sizeOfTextBlockText.Height));
            }

            return SizeOfContent;
        }

        protected override int VisualChildrenCount => _visualChildren.Count;

        protected override Visual GetVisualChild(int index)
        {
            return _visualChildren[index];
        }
    }
}
