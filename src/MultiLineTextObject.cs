/*
 * Implements a canvas text object that overlays a TextBlock for display and a TextBox for in-place
 * editing as its visual children. ControlSource holds the raw source, and setting it calls
 * ParseData; SetParsedValue puts the displayed text into the TextBlock. StartEditing loads the raw
 * source into the TextBox, and StopEditing writes the box text back through ControlSource or
 * restores it. Escape, Enter and deselection each end an edit. Font, color and alignment setters
 * apply to both controls, and layout sizes the object from its own Width and Height.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using SynoDor.Serialization;
using Color = System.Windows.Media.Color;

namespace SynoDor
{
  [Obfuscation(Exclude = true, Feature = "renaming",
    ApplyToMembers = false)]
  internal class MultiLineTextObject : ACanvasObject, IDataCapable, IHaveFontProperties
  {
    #region IDataCapable methods

    /// <summary>
    /// Raw source as typed; the TextBlock's text is set separately, through SetParsedValue or
    /// directly.
    /// </summary>
    private string _controlSource;

    public string ControlSource
    {
      get => _controlSource;
      // Every assignment reparses, even when the value is unchanged.
      set
      {
        _controlSource = value;
        this.ParseData();
      }
    }

    #endregion

    #region Declarations
    
    /// <summary>
    /// Raised when StartEditing opens an edit and when StopEditing closes one; the object
    /// subscribes to it itself in CommonConstructorProps.
    /// </summary>
    public event TextEditModeChangedEventHandler TextEditModeChanged;

    private readonly TextBox _textBox = new TextBox();
    private readonly TextBlock _textBlock = new TextBlock();
    /// <summary>
    /// Guards StopEditing so that its work runs only while an edit is open, however often
    /// deselection calls it.
    /// </summary>
    private TextEditMode _currentEditMode;
    private bool _selected;
    private bool _textVisible;

    protected override CanvasObjectType ThisCanvasObjectType =>
      CanvasObjectType.Text;

    public override bool ShowResizingNubs => true;

    public override bool CanBeEditedOnClick => true;
    #endregion

    #region Constructor
    public MultiLineTextObject()
    {
      ControlSource = "Click to EDIT";

      // Set Default Props
      FontName = "Arial";
      FontSizeInDIU = 16d;
      FontBold = false;
      FontItalic = false;
      FontUnderline = false;
      FontStrikethrough = false;
      TextColor = Color.FromArgb(255, 0, 0, 0);
      TextVisible = true;
      TextAlignHorz = MultiLineTextAlignHorz.Left;
      TextAlignVert = MultiLineTextAlignVert.Top;

      CommonConstructorProps();
    }

    private MultiLineTextObject(MultiLineTextObject copyFrom, bool forPrintOnly) : 
      base(copyFrom)
    {
      // A print copy takes over the TextBlock's already-rendered text and appearance, and gets
      // only the TextBlock as a child, with no TextBox handlers.
      if (forPrintOnly)
      {
        _textBlock.Text = copyFrom._textBlock.Text;
        _textBlock.FontSize = copyFrom._textBlock.FontSize;
        _textBlock.FontFamily = copyFrom._textBlock.FontFamily;
        _textBlock.FontStyle = copyFrom._textBlock.FontStyle;
        _textBlock.FontWeight = copyFrom._textBlock.FontWeight;
        _textBlock.Foreground = copyFrom._textBlock.Foreground;
        _textBlock.TextDecorations = copyFrom._textBlock.TextDecorations;
        // The fields are set directly because the decorations were already copied just above; the
        // setters would rebuild them.
        _fontUnderline = copyFrom._fontUnderline;
        _fontStrikethrough = copyFrom._fontStrikethrough;
        TextVisible = copyFrom.TextVisible;
        CommonConstructorProps(true);
      }
      else
      {
        this.CopyFontPropertiesFrom(copyFrom);
        TextVisible = copyFrom.TextVisible;
        CommonConstructorProps();
      }

      //variables
      TextAlignHorz = copyFrom.TextAlignHorz;
      TextAlignVert = copyFrom.TextAlignVert;

      ControlSource = copyFrom.ControlSource;
    }

    public override ACanvasObject DeepCopy() =>
      new MultiLineTextObject(this, false);

    public override ACanvasObject DeepCopyForPrint() =>
      new MultiLineTextObject(this, true);

    /// <summary>
    /// A current design sets ControlSource through the property, so its text is parsed at once (a
    /// pasted copy or an undone delete shows its text); an old design's source is written to the
    /// field directly.
    /// </summary>
    public MultiLineTextObject(DbSerializeItemProperties info) : base(info)
    {
      // Runs first so that the edit mode, the visual children and the handlers exist before the
      // properties below are applied.
      CommonConstructorProps();

      // Designs before version 4.2 stored either a bound column or plain text: a column named Name
      // becomes the source "[Name]", and without a column the stored Text is used as it is.
      if (info.GetVersion() < 4.2)
      {
        string dataBoundColumn = info.GetString("DataBoundColumn");
        _controlSource = string.IsNullOrEmpty(dataBoundColumn) ? 
            info.GetString("Text") : 
            $"[{dataBoundColumn}]";
      
        _textBlock.Text = ControlSource;
      }
      else
      {
        ControlSource = info.GetString("ControlSource");
      }

      FontName = info.GetString("FontName");
      FontSizeInDIU = info.GetDouble("FontSizeInDIU");
      FontBold = info.GetBoolean("FontBold");
      FontItalic = info.GetBoolean("FontItalic");
      FontUnderline = info.GetBoolean("FontUnderline");
      FontStrikethrough = info.GetBoolean("FontStrikethrough");
      TextColor = info.GetColor("TextColor");
      TextVisible = info.GetBoolean("TextVisible");
      // Designs without these keys fall back to left and top alignment.
      TextAlignHorz = info.GetEnum<MultiLineTextAlignHorz>("TextAlignHorz",
        MultiLineTextAlignHorz.Left);
      TextAlignVert = info.GetEnum<MultiLineTextAlignVert>("TextAlignVert",
        MultiLineTextAlignVert.Top);
    }

    /// <summary>
    /// Only the ControlSource key is written, so a saved design does not hold the DataBoundColumn
    /// and Text keys that the old-version path reads.
    /// </summary>
    public override void DbSerialize(DbSerializeItemProperties info)
    {
      base.DbSerialize(info);
      info.AddValue("ControlSource", ControlSource);
      
      info.AddValue("FontName", FontName);
      info.AddValue("FontSizeInDIU", FontSizeInDIU);
      info.AddValue("FontBold", FontBold);
      info.AddValue("FontItalic", FontItalic);
      info.AddValue("FontUnderline", FontUnderline);
      info.AddValue("FontStrikethrough", FontStrikethrough);
      info.AddValue("TextColor", TextColor);
      info.AddValue("TextVisible", TextVisible);
      info.AddValue("TextAlignHorz", TextAlignHorz);
      info.AddValue("TextAlignVert", TextAlignVert);
    }

    /// <summary>
    /// The TextBox is added before the TextBlock, so the block is drawn above the box. The print
    /// path stops once the TextBlock is set up, so a print copy has no TextBox child, no size or
    /// mode handlers and no key handling.
    /// </summary>
    private void CommonConstructorProps(bool printOnly = false)
    {
      _currentEditMode = TextEditMode.ReadOnly;

      _textBlock.TextWrapping = TextWrapping.Wrap;
      _textBlock.Margin = new Thickness(0);
      _textBlock.Padding = new Thickness(2, 0, 2, 0);
      _textBlock.Background = Brushes.Transparent;

      if (printOnly)
      {
        _visualChildren = new VisualCollection(this)
        {
          _textBlock
        };
        
        return;
      }

      _visualChildren = new VisualCollection(this)
      {
        _textBox,
        _textBlock
      };

      this.SizeChanged += TextObjectTextSizeChanged;
      this.TextEditModeChanged += TextObjectTextTextEditModeChanged;

      _textBox.BorderThickness = new Thickness(0);
      _textBox.Padding = new Thickness(0);
      _textBox.Margin = new Thickness(0);
      _textBox.Background = Brushes.Transparent;
      _textBox.TextWrapping = TextWrapping.Wrap;
      _textBox.AcceptsReturn = true;

      // Any load, resize or text change of the box invalidates this object's measure.
      _textBox.Loaded += (sender, args) => InvalidateMeasure();
      _textBox.SizeChanged += (sender, args) => InvalidateMeasure();
      _textBox.TextChanged += (sender, args) => InvalidateMeasure();
      _textBox.KeyDown += TextBox_KeyDown;
    }

    /// <summary>
    /// Escape discards the edit. Enter never arrives here: the TextBox accepts returns, so Enter
    /// types a line break, and the edit is kept when the object is deselected.
    /// </summary>
    private void TextBox_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
    {
      switch (e.Key)
      {
        case System.Windows.Input.Key.Escape:
          StopEditing(false);
          break;
        case System.Windows.Input.Key.Enter:
          StopEditing(true);
          break;
      }
    }
    #endregion

    public override void SetToEditMode()
    {
      StartEditing();
    }

    private void TextObjectTextTextEditModeChanged(
      object sender,
      TextEditModeEventArgs e
    )
    {
      // The moving adorner's rectangle is hit-testable only in read-only mode and is turned off
      // while editing.
      TheMovingAdorner?.SetHitTestVisibleForRect(
        e.TextEditMode == TextEditMode.ReadOnly);
      this.RefreshRibbonDoButtons();
    }

    private void TextObjectTextSizeChanged(
      object sender,
      SizeChangedEventArgs sizeChangedEventArgs
    )
    {
      // Width and Height are copied back so that MeasureOverride, which reports them, matches the
      // new size.
      // The box changes size only when it is resized on purpose (thumbs, undo, redo), and those
      // set its position as well, so the reference point does not move it again here.
      Width = sizeChangedEventArgs.NewSize.Width;
      Height = sizeChangedEventArgs.NewSize.Height;
    }

    /// <summary>
    /// Returns early when the text is unchanged, which skips a measure pass.
    /// </summary>
    public void SetParsedValue(string newValue)
    {
      if (newValue == _textBlock.Text)
        return;

      _textBlock.Text = newValue;
      InvalidateMeasure();
    }

    /// <summary>
    /// MeasureOverride ignores the available size, so even an infinite constraint yields the
    /// object's own Width and Height through SizeOfContent.
    /// </summary>
    public override Size GetObjectSize()
    {
      Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
      return SizeOfContent;
    }

    private Size SizeOfContent { get; set; }

    /// <summary>
    /// Children are not measured here; the object's size is whatever Width and Height hold, and
    /// ArrangeOverride reuses it.
    /// </summary>
    protected override Size MeasureOverride(Size availableSize)
    {
      SizeOfContent = new Size(Width, Height);
      return SizeOfContent;
    }

    /// <summary>
    /// The TextBox fills the whole content area, while the TextBlock gets the full width and only
    /// the height its wrapped text needs, placed by TextAlignVert.
    /// </summary>
    protected override Size ArrangeOverride(Size finalSize)
    {
      _textBox.Width = SizeOfContent.Width;
      _textBox.Height = SizeOfContent.Height;
      _textBox.Arrange(new Rect(
        0,
        0,
        SizeOfContent.Width,
        SizeOfContent.Height));
      
      _textBlock.Width = SizeOfContent.Width;
      // With the width fixed, measuring under infinite space makes the block wrap at that width
      // and report its wrapped height in DesiredSize.
      _textBlock.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
      
      double y;

      // For a 100-high box and 40-high text, Bottom puts the text at y = 60 and Middle at y = 30;
      // text taller than the box gets a negative y under Bottom or Middle and spills above the
      // top.
      switch (TextAlignVert)
      {
        case MultiLineTextAlignVert.Bottom:
          y = SizeOfContent.Height - _textBlock.DesiredSize.Height;
          break;
        case MultiLineTextAlignVert.Middle:
          y = (SizeOfContent.Height - _textBlock.DesiredSize.Height) / 2;
          break;
        default:
          y = 0;
          break;
      }

      _textBlock.Arrange(new Rect(
        0,
        y,
        SizeOfContent.Width,
        _textBlock.DesiredSize.Height));

      return finalSize;
    }

    protected override int VisualChildrenCount => _visualChildren.Count;

    protected override Visual GetVisualChild(int index)
    {
      return _visualChildren[index];
    }

    /// <summary>
    /// The box receives the raw ControlSource, not the displayed text, focused and fully selected,
    /// and the TextBlock stays hidden until StopEditing.
    /// </summary>
    private void StartEditing()
    {
      _currentEditMode = TextEditMode.Editing;
      _textBlock.Visibility = Visibility.Hidden;
      _textBox.Visibility = Visibility.Visible;
      _textBox.Text = ControlSource;
      _textBox.Focus();
      _textBox.SelectAll();
      InvalidateMeasure();

      TextEditModeChanged?.Invoke(
        this,
        new TextEditModeEventArgs(TextEditMode.Editing));
    }

    private void StopEditing(bool saveChanges)
    {
      // Deselection calls this on every change, so returning when no edit is open keeps it from
      // resetting the text or raising the event.
      if (_currentEditMode != TextEditMode.Editing)
        return;

      _currentEditMode = TextEditMode.ReadOnly;
      _textBox.Visibility = Visibility.Hidden;

      if (TextVisible)
        _textBlock.Visibility = Visibility.Visible;

      // Saving goes through the ControlSource setter, which reparses; discarding puts the source
      // back into the box.
      if (saveChanges)
        ControlSource = _textBox.Text;
      else
        _textBox.Text = ControlSource;

      InvalidateMeasure();

      TextEditModeChanged?.Invoke(
        this,
        new TextEditModeEventArgs(TextEditMode.ReadOnly));
    }

    #region Font Interface properties

    public string FontName
    {
      // The getter reads the TextBlock, while the setter's early return compares against the
      // TextBox; the setter gives both controls the same family.
      get => _textBlock.FontFamily.Source;
      set
      {
        if (value == _textBox.FontFamily.Source)
          return;

        _textBlock.FontFamily = new FontFamily(value);
        _textBox.FontFamily = new FontFamily(value);
        InvalidateMeasure();
      }
    }

    public double FontSizeInDIU
    {
      get => _textBlock.FontSize;
      set
      {
        if (MyMath.IsEqualTo(value, _textBox.FontSize) &&
            MyMath.IsEqualTo(value, _textBlock.FontSize))
          return;

        _textBlock.FontSize = value;

        if (_textBox is not null)
          _textBox.FontSize = value;

        InvalidateMeasure();
      }
    }

    public double FontSizeInPoints => MyMath.DiuToPointSizeRounded(FontSizeInDIU);

    public bool FontBold
    {
      get => _textBlock.FontWeight == FontWeights.Bold;
      set
      {
        if (_textBox.FontWeight == FontWeights.Bold && value ||
            _textBox.FontWeight == FontWeights.Normal && !value)
          return;

        FontWeight toSetTo = value ? FontWeights.Bold : FontWeights.Normal;
        _textBlock.FontWeight = toSetTo;
        _textBox.FontWeight = toSetTo;

        InvalidateMeasure();
      }
    }

    public bool FontItalic
    {
      get => _textBlock.FontStyle == FontStyles.Italic;
      set
      {
        if (_textBox.FontStyle == FontStyles.Italic && value ||
            _textBox.FontStyle == FontStyles.Normal && !value)
          return;

        _textBlock.FontStyle = value ? FontStyles.Italic : FontStyles.Normal;
        _textBox.FontStyle = value ? FontStyles.Italic : FontStyles.Normal;

        InvalidateMeasure();
      }
    }

    private bool _fontUnderline;
    public bool FontUnderline
    {
      get => _fontUnderline;
      set
      {
        _fontUnderline = value;

        // Each decoration setter rebuilds the whole collection from both flags, so they can be set
        // in either order; neither one remeasures.
        TextDecorationCollection tdc;
        if (_fontStrikethrough && _fontUnderline)
          tdc = new TextDecorationCollection
            {TextDecorations.Strikethrough, TextDecorations.Underline};
        else if (_fontStrikethrough && !_fontUnderline)
          tdc = new TextDecorationCollection {TextDecorations.Strikethrough};
        else if(!_fontStrikethrough && _fontUnderline)
          tdc = new TextDecorationCollection {TextDecorations.Underline};
        else
          tdc = null;

        _textBlock.TextDecorations = tdc;
        _textBox.TextDecorations = tdc;
      }
    }

    private bool _fontStrikethrough;
    public bool FontStrikethrough
    {
      get => _fontStrikethrough;
      set
      {
        _fontStrikethrough = value;

        TextDecorationCollection tdc;
        if (_fontUnderline && _fontStrikethrough)
          tdc = new TextDecorationCollection
            {TextDecorations.Underline, TextDecorations.Strikethrough};
        else if (_fontUnderline && !_fontStrikethrough)
          tdc = new TextDecorationCollection {TextDecorations.Underline};
        else if(!_fontUnderline && _fontStrikethrough)
          tdc = new TextDecorationCollection {TextDecorations.Strikethrough};
        else
          tdc = null;
        
        _textBlock.TextDecorations = tdc;
        _textBox.TextDecorations = tdc;
      }
    }


    private MultiLineTextAlignHorz _textAlignHorz;
    public MultiLineTextAlignHorz TextAlignHorz
    {
      get => _textAlignHorz;
      set
      {
        // The field is stored before the switch, so a value outside the three members is kept and
        // then throws ArgumentOutOfRangeException.
        _textAlignHorz = value;
        switch (_textAlignHorz)
        {
          case MultiLineTextAlignHorz.Left:
            _textBox.TextAlignment = TextAlignment.Left;
            _textBlock.TextAlignment = TextAlignment.Left;
            break;
          case MultiLineTextAlignHorz.Center:
            _textBox.TextAlignment = TextAlignment.Center;
            _textBlock.TextAlignment = TextAlignment.Center;
            break;
          case MultiLineTextAlignHorz.Right:
            _textBox.TextAlignment = TextAlignment.Right;
            _textBlock.TextAlignment = TextAlignment.Right;
            break;
          default:
            throw new ArgumentOutOfRangeException();
        }

        InvalidateMeasure();
        InvalidateVisual();
      }
    }

    private MultiLineTextAlignVert _textAlignVert;
    public MultiLineTextAlignVert TextAlignVert
    {
      get => _textAlignVert;
      set
      {
        // The TextBox aligns its own content, while ArrangeOverride computes the TextBlock's
        // position from this value.
        _textAlignVert = value;
        switch (_textAlignVert)
        {
          case MultiLineTextAlignVert.Top:
            _textBox.VerticalContentAlignment = VerticalAlignment.Top;
            _textBlock.VerticalAlignment = VerticalAlignment.Top;
            break;
          case MultiLineTextAlignVert.Middle:
            _textBox.VerticalContentAlignment = VerticalAlignment.Center;
            _textBlock.VerticalAlignment = VerticalAlignment.Center;
            break;
          case MultiLineTextAlignVert.Bottom:
            _textBox.VerticalContentAlignment = VerticalAlignment.Bottom;
            _textBlock.VerticalAlignment = VerticalAlignment.Bottom;
            break;
          default:
            throw new ArgumentOutOfRangeException();
        }

        InvalidateMeasure();
        InvalidateVisual();
      }
    }

    public Color TextColor
    {
      // The cast relies on the setter, which gives each control its own SolidColorBrush.
      get => ((SolidColorBrush)_textBox.Foreground).Color;
      set
      {
        _textBlock.Foreground = new SolidColorBrush(value);
        _textBox.Foreground = new SolidColorBrush(value);
      }
    }

    private VisualCollection _visualChildren;

    /// <summary>
    /// In read-only mode both controls follow the flag; while editing, only the TextBlock is
    /// toggled, so the open TextBox is never hidden.
    /// </summary>
    private bool TextVisible
    {
      get => _textVisible;
      set
      {
        _textVisible = value;

        if (_currentEditMode == TextEditMode.ReadOnly)
        {
          _textBox.Visibility = _textVisible ? Visibility.Visible : Visibility.Hidden;
          _textBlock.Visibility = _textVisible ? Visibility.Visible : Visibility.Hidden;
        }
        else
          _textBlock.Visibility = _textVisible ? Visibility.Visible : Visibility.Hidden;
        
        InvalidateMeasure();
        InvalidateVisual();
      }
    }

    public override bool Selected
    {
      get => _selected;
      set
      {
        _selected = value;

        // Deselecting keeps an edit in progress, since StopEditing(true) writes the box text to
        // ControlSource.
        if (!_selected) StopEditing(true);
      }
    }
    #endregion
  }
}
