/*
 * Main editing window of a designer for labels that hold text, barcodes and shapes. It declares
 * routed commands, binds each to a handler in AddCommandBindings, and turns almost every edit into
 * an undo entry: the handler builds the entry from TheCanvas and the command parameter, pushes it
 * onto _undoHistory, then calls its Do. Handlers that check SuppressButtonEvents return early
 * while it is set, so nothing is recorded or applied. Zoom state lives in _zoomLevelMainWindow and
 * _zoomAutoMainWindow, kept in step with the slider and applied by ReloadZoomMainWindow. Loading
 * reads the command line, and closing saves settings and may ask to save the document.
 */
using Fluent;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using SynoDor.DataMatrix;
using ColorConverter = System.Windows.Media.ColorConverter;
using ComboBox = System.Windows.Controls.ComboBox;
using ContextMenu = System.Windows.Controls.ContextMenu;
using DataObject = System.Windows.DataObject;
using DragEventArgs = System.Windows.DragEventArgs;
using Image = System.Windows.Controls.Image;
using MenuItem = System.Windows.Controls.MenuItem;
using MessageBox = System.Windows.MessageBox;
using Point = System.Windows.Point;
using TextBox = System.Windows.Controls.TextBox;

namespace SynoDor;

internal partial class TheMainWindow : RibbonWindow, IDisposable
{
    /// <summary>
    /// Ctrl with either the keypad plus or the main-row plus zooms in. The binding routes it to
    /// ZoomIn, which steps the slider to the next tick.
    /// </summary>
    public static readonly RoutedUICommand ZoomInCommand = new RoutedUICommand("ZoomInCommand", "ZoomIn", typeof(TheMainWindow),
        new InputGestureCollection { new KeyGesture(Key.Add, ModifierKeys.Control), new KeyGesture(Key.OemPlus, ModifierKeys.Control) });
    /// <summary>
    /// Ctrl with either the keypad minus or the main-row minus zooms out. ZoomOut steps the slider
    /// down to the previous tick.
    /// </summary>
    public static readonly RoutedUICommand ZoomOutCommand = new RoutedUICommand("ZoomOutCommand", "ZoomOut", typeof(TheMainWindow),
        new InputGestureCollection { new KeyGesture(Key.Subtract, ModifierKeys.Control), new KeyGesture(Key.OemMinus, ModifierKeys.Control) });
    /// <summary>
    /// Ctrl+0 on either the main row or the keypad is bound straight to the 100% button's click
    /// handler. That handler also turns off fit-to-window.
    /// </summary>
    public static readonly RoutedUICommand Zoom100Command = new RoutedUICommand("Zoom100Command", "Zoom100", typeof(TheMainWindow),
        new InputGestureCollection { new KeyGesture(Key.D0, ModifierKeys.Control), new KeyGesture(Key.NumPad0, ModifierKeys.Control) });
    /// <summary>
    /// Ctrl+D clears the canvas selection through SelectNone_Executed.
    /// </summary>
    public static readonly RoutedUICommand SelectNone = new RoutedUICommand("SelectNoneText", "SelectNoneName", typeof(TheMainWindow),
        new InputGestureCollection { new KeyGesture(Key.D, ModifierKeys.Control) });

    /// <summary>
    /// The commands from here down carry no gestures. They are raised with a parameter that their
    /// handler casts or tests. For MoveObjects the parameter is a Point passed to MoveUndo, and any
    /// other value is ignored.
    /// </summary>
    public static readonly RoutedCommand MoveObjects = new RoutedCommand("MoveObjects", typeof(TheMainWindow));
    public static readonly RoutedCommand InsertObjects = new RoutedCommand("InsertObjects", typeof(TheMainWindow));
    public static readonly RoutedCommand InsertNewSingleObject = new RoutedCommand("InsertNewSingleObject", typeof(TheMainWindow));
    public static readonly RoutedCommand InsertNewSingleBarcode = new RoutedCommand("InsertNewSingleBarcode", typeof(TheMainWindow));
    /// <summary>
    /// Its handler only records a ResizeUndo from the parameter and never calls Do. The new sizes
    /// must already be on the canvas when this command is raised.
    /// </summary>
    public static readonly RoutedCommand ResizeObjectsComplete = new RoutedCommand("ResizeObjectsComplete", typeof(TheMainWindow));
    public static readonly RoutedCommand AlignObjects = new RoutedCommand("AlignObjects", typeof(TheMainWindow));
    /// <summary>
    /// The three AlignCenterInLabel commands centre the selection on the label rectangle. The Both
    /// variant runs Horz and then Vert as two separate undo entries.
    /// </summary>
    public static readonly RoutedCommand AlignCenterInLabelHorz = new RoutedCommand("AlignCenterInLabelHorz", typeof(TheMainWindow));
    public static readonly RoutedCommand AlignCenterInLabelVert = new RoutedCommand("AlignCenterInLabelVert", typeof(TheMainWindow));
    public static readonly RoutedCommand AlignCenterInLabelBoth = new RoutedCommand("AlignCenterInLabelBoth", typeof(TheMainWindow));
    public static readonly RoutedCommand ArrangeBringToFront = new RoutedCommand("ArrangeBringToFront", typeof(TheMainWindow));
    public static readonly RoutedCommand ArrangeBringForward = new RoutedCommand("ArrangeBringForward", typeof(TheMainWindow));
    public static readonly RoutedCommand ArrangeSendToBack = new RoutedCommand("ArrangeSendToBack", typeof(TheMainWindow));
    public static readonly RoutedCommand ArrangeSendBackward = new RoutedCommand("ArrangeSendBackward", typeof(TheMainWindow));
    public static readonly RoutedCommand SetTextColor = new RoutedCommand("SetTextColor", typeof(TheMainWindow));
    public static readonly RoutedCommand SetBarcodeColor = new RoutedCommand("SetBarcodeColor", typeof(TheMainWindow));
    /// <summary>
    /// The parameter is a font size in DIU (device-independent units), not points. The font size
    /// box converts with MyMath.PointSizeToDiu before raising it.
    /// </summary>
    public static readonly RoutedCommand SetFontSizeDiu = new RoutedCommand("SetFontSizeDiu", typeof(TheMainWindow));
    public static readonly RoutedCommand SetFontName = new RoutedCommand("SetFontName", typeof(TheMainWindow));
    public static readonly RoutedCommand ToggleStrikethrough = new RoutedCommand("ToggleStrikethrough", typeof(TheMainWindow));
    /// <summary>
    /// The parameter must be a ReferencePointPosition. ReferencePointCommand_Executed casts it
    /// unconditionally.
    /// </summary>
    public static readonly RoutedCommand ReferencePoint = new RoutedCommand("ReferencePoint", typeof(TheMainWindow));
    public static readonly RoutedCommand MultiLineTextAlignVert = new RoutedCommand("MultiLineTextAlignVert", typeof(TheMainWindow));
    public static readonly RoutedCommand MultiLineTextAlignHorz = new RoutedCommand("MultiLineTextAlignHorz", typeof(TheMainWindow));
    public static readonly RoutedCommand BarcodeTextPosition = new RoutedCommand("BarcodeTextPosition", typeof(TheMainWindow));
    public static readonly RoutedCommand ShowBarcodeText = new RoutedCommand("ShowBarcodeText", typeof(TheMainWindow));
    public static readonly RoutedCommand AddCode11CheckDigit = new RoutedCommand("AddCode11CheckDigit", typeof(TheMainWindow));
    public static readonly RoutedCommand ShowCode11CheckDigitInText = new RoutedCommand("ShowCode11CheckDigitInText", typeof(TheMainWindow));
    public static readonly RoutedCommand AddCode39CheckDigit = new RoutedCommand("AddCode39CheckDigit", typeof(TheMainWindow));
    public static readonly RoutedCommand ShowCode39CheckDigitInText = new RoutedCommand("ShowCode39CheckDigitInText", typeof(TheMainWindow));
    public static readonly RoutedCommand AddCode39ExtendedCheckDigit = new RoutedCommand("AddCode39ExtendedCheckDigit", typeof(TheMainWindow));
    public static readonly RoutedCommand ShowCode39ExtendedCheckDigitInText = new RoutedCommand("ShowCode39ExtendedCheckDigitInText", typeof(TheMainWindow));
    public static readonly RoutedCommand InsertInterleaved2Of5LeadingZero = new RoutedCommand("InsertInterleaved2Of5LeadingZero", typeof(TheMainWindow));
    public static readonly RoutedCommand AddInterleaved2Of5CheckDigit = new RoutedCommand("AddInterleaved2Of5CheckDigit", typeof(TheMainWindow));
    public static readonly RoutedCommand ShowInterleaved2Of5CheckDigitInText = new RoutedCommand("ShowInterleaved2Of5CheckDigitInText", typeof(TheMainWindow));
    public static readonly RoutedCommand AddStandard2Of5CheckDigit = new RoutedCommand("AddStandard2Of5CheckDigit", typeof(TheMainWindow));
    public static readonly RoutedCommand ShowStandard2Of5CheckDigitInText = new RoutedCommand("ShowStandard2Of5CheckDigitInText", typeof(TheMainWindow));
    public static readonly RoutedCommand AddMsiPlesseyCheckDigit = new RoutedCommand("AddMsiPlesseyCheckDigit", typeof(TheMainWindow));
    public static readonly RoutedCommand ShowMsiPlesseyCheckDigitInText = new RoutedCommand("ShowMsiPlesseyCheckDigitInText", typeof(TheMainWindow));
    /// <summary>
    /// Each barcode option command from here to SetBarcodeHeight takes a typed parameter: a subset,
    /// a text format, add-on options, an int, a DataMatrixSize or a double.
    /// </summary>
    public static readonly RoutedCommand SetCode128Subset = new RoutedCommand("SetCode128Subset", typeof(TheMainWindow));
    public static readonly RoutedCommand SetGs1128TextFormat = new RoutedCommand("SetGs1128TextFormat", typeof(TheMainWindow));
    public static readonly RoutedCommand SetUpcEanAddOn = new RoutedCommand("SetUpcEanAddOn", typeof(TheMainWindow));
    public static readonly RoutedCommand SetQrCodeErrorCorrection = new RoutedCommand("SetQrCodeErrorCorrection", typeof(TheMainWindow));
    public static readonly RoutedCommand SetQrCodeVersion = new RoutedCommand("SetQrCodeVersion", typeof(TheMainWindow));
    public static readonly RoutedCommand SetDataMatrixVersion = new RoutedCommand("SetDataMatrixVersion", typeof(TheMainWindow));
    /// <summary>
    /// SetXDimension and SetBarcodeHeight need a boxed double. A boxed int fails the unboxing cast
    /// in their handlers.
    /// </summary>
    public static readonly RoutedCommand SetXDimension = new RoutedCommand("SetXDimension", typeof(TheMainWindow));
    public static readonly RoutedCommand SetBarcodeHeight = new RoutedCommand("SetBarcodeHeight", typeof(TheMainWindow));
    public static readonly RoutedCommand RotateLeft = new RoutedCommand("RotateLeft", typeof(TheMainWindow));
    public static readonly RoutedCommand RotateRight = new RoutedCommand("RotateRight", typeof(TheMainWindow));
    /// <summary>
    /// The shape commands take a Color, a double or a DashStyle. Only the dashes handler tolerates
    /// a parameter of the wrong type.
    /// </summary>
    public static readonly RoutedCommand SetShapeFillColor = new RoutedCommand("SetShapeFillColor", typeof(TheMainWindow));
    public static readonly RoutedCommand SetShapeOutlineColor = new RoutedCommand("SetShapeOutlineColor", typeof(TheMainWindow));
    public static readonly RoutedCommand SetShapeOutlineThickness = new RoutedCommand("SetShapeOutlineThickness", typeof(TheMainWindow));
    public static readonly RoutedCommand SetShapeOutlineDashes = new RoutedCommand("SetShapeOutlineDashes", typeof(TheMainWindow));
    /// <summary>
    /// Exit only closes the window. Any save prompt comes from RibbonWindow_Closing.
    /// </summary>
    public static readonly RoutedCommand Exit = new RoutedCommand("Exit", typeof(TheMainWindow));
    public static readonly RoutedCommand SetControlSource = new RoutedCommand("SetControlSource", typeof(TheMainWindow));

    /// <summary>
    /// Assigned in the constructor after AddCommandBindings runs, and replaced wholesale by
    /// ClearUndoHistory. PushUndoCommand, the Undo/Redo handlers and their CanExecute handlers all
    /// go through this field.
    /// </summary>
    private CommandHistory _undoHistory;

    /// <summary>
    /// While true, every handler that tests it returns without pushing an entry or changing the
    /// canvas. The align, arrange, rotate, move, cut, paste and delete handlers do not test it.
    /// </summary>
    public bool SuppressButtonEvents { get; set; }

    /// <summary>
    /// Wires every command to its handler on this window, so commands raised anywhere inside it
    /// bubble up to these bindings. ApplicationCommands and EditingCommands are static, so the
    /// gestures added to them here apply across the whole process. This method is called from the
    /// constructor.
    /// </summary>
    private void AddCommandBindings()
    {
        // The zoom bindings have no CanExecute handler, so their gestures are always enabled.
        this.CommandBindings.Add(new CommandBinding(ZoomInCommand, ZoomIn_Executed));
        this.CommandBindings.Add(new CommandBinding(ZoomOutCommand, ZoomOut_Executed));
        // The click handler can serve as an execute handler because ExecutedRoutedEventArgs
        // derives from RoutedEventArgs, so Ctrl+0 and the 100% button share one path.
        this.CommandBindings.Add(new CommandBinding(Zoom100Command, btnZoom100PercMainWindow_Click));
        // Undo and Redo are enabled only while the history has an entry to pop. Their execute
        // handlers rely on this and pop without checking.
        this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Undo, Undo_Executed, Undo_CanExecute));
        ApplicationCommands.Undo.InputGestures.Add(new KeyGesture(Key.Z, ModifierKeys.Control));
        this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Redo, Redo_Executed, Redo_CanExecute));
        ApplicationCommands.Redo.InputGestures.Add(new KeyGesture(Key.Y, ModifierKeys.Control));
        this.CommandBindings.Add(new CommandBinding(ApplicationCommands.SelectAll, SelectAll_Executed));
        this.CommandBindings.Add(new CommandBinding(SelectNone, SelectNone_Executed));
        // Delete, and so the Delete key, is enabled only when at least one canvas object is
        // selected.
        this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Delete, Delete_Executed, Delete_CanExecute));
        ApplicationCommands.Delete.InputGestures.Add(new KeyGesture(Key.Delete));
        // MoveObjects_CanExecute always allows execution. A missing parameter is filtered out in
        // the execute handler instead.
        this.CommandBindings.Add(new CommandBinding(MoveObjects, MoveObjects_Executed, MoveObjects_CanExecute));
        this.CommandBindings.Add(new CommandBinding(InsertObjects, InsertObjects_Executed));
        this.CommandBindings.Add(new CommandBinding(InsertNewSingleObject, InsertNewSingleObject_Executed));
        this.CommandBindings.Add(new CommandBinding(InsertNewSingleBarcode, InsertNewSingleBarcode_Executed));
        this.CommandBindings.Add(new CommandBinding(ResizeObjectsComplete, ResizeObjectsComplete_Executed));
        // Copy, Cut and Paste have no CanExecute handler, so they stay enabled even with nothing
        // selected or nothing to paste.
        this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Copy, Copy_Executed));
        ApplicationCommands.Copy.InputGestures.Add(new KeyGesture(Key.C, ModifierKeys.Control));
        this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Cut, Cut_Executed));
        ApplicationCommands.Cut.InputGestures.Add(new KeyGesture(Key.X, ModifierKeys.Control));
        this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Paste, Paste_Executed));
        ApplicationCommands.Paste.InputGestures.Add(new KeyGesture(Key.V, ModifierKeys.Control));

        // The file commands hand off to TheDocument. Open passes the command parameter through, so
        // the recent-files gallery can supply a path.
        this.CommandBindings.Add(new CommandBinding(ApplicationCommands.New, New_Executed));
        this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Save, Save_Executed));
        this.CommandBindings.Add(new CommandBinding(ApplicationCommands.SaveAs, SaveAs_Executed));
        this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Open, Open_Executed));
        this.CommandBindings.Add(new CommandBinding(Exit, Exit_Executed));

        this.CommandBindings.Add(new CommandBinding(AlignObjects, AlignObjects_Executed));
        this.CommandBindings.Add(new CommandBinding(AlignCenterInLabelHorz, AlignCenterInLabelHorz_Executed));
        this.CommandBindings.Add(new CommandBinding(AlignCenterInLabelVert, AlignCenterInLabelVert_Executed));
        this.CommandBindings.Add(new CommandBinding(AlignCenterInLabelBoth, AlignCenterInLabelBoth_Executed));

        this.CommandBindings.Add(new CommandBinding(ArrangeBringToFront, ArrangeBringToFront_Executed));
        this.CommandBindings.Add(new CommandBinding(ArrangeBringForward, ArrangeBringForward_Executed));
        this.CommandBindings.Add(new CommandBinding(ArrangeSendBackward, ArrangeSendBackward_Executed));
        this.CommandBindings.Add(new CommandBinding(ArrangeSendToBack, ArrangeSendToBack_Executed));

        // Print does not print directly. It opens the backstage on the print preview tab.
        this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Print, Print_Executed));

        // Bold, Italic and Underline get Ctrl+B/I/U here. Those gestures arrive with no parameter,
        // which ToggleValue handles by flipping the ribbon toggle itself.
        this.CommandBindings.Add(new CommandBinding(EditingCommands.ToggleBold, ToggleBold_Executed));
        EditingCommands.ToggleBold.InputGestures.Add(new KeyGesture(Key.B, ModifierKeys.Control));
        this.CommandBindings.Add(new CommandBinding(EditingCommands.ToggleItalic, ToggleItalic_Executed));
        EditingCommands.ToggleItalic.InputGestures.Add(new KeyGesture(Key.I, ModifierKeys.Control));
        this.CommandBindings.Add(new CommandBinding(EditingCommands.ToggleUnderline, ToggleUnderline_Executed));
        EditingCommands.ToggleUnderline.InputGestures.Add(new KeyGesture(Key.U, ModifierKeys.Control));
        // Strikethrough has no gesture, so its handler always receives the ribbon toggle's bool.
        this.CommandBindings.Add(new CommandBinding(ToggleStrikethrough, ToggleStrikethrough_Executed));
        this.CommandBindings.Add(new CommandBinding(EditingCommands.IncreaseFontSize, IncreaseFontSize_Executed));
        this.CommandBindings.Add(new CommandBinding(EditingCommands.DecreaseFontSize, DecreaseFontSize_Executed));
        this.CommandBindings.Add(new CommandBinding(SetFontSizeDiu, SetFontSizeDIU_Executed));
        this.CommandBindings.Add(new CommandBinding(SetFontName, SetFontName_Executed));
        this.CommandBindings.Add(new CommandBinding(SetTextColor, TextColorChanged_Executed));
        this.CommandBindings.Add(new CommandBinding(SetBarcodeColor, BarcodeColorChanged_Executed));

        // ReferencePoint, the text alignment commands and the barcode commands below all follow
        // the guard, cast, push, Do pattern.
        this.CommandBindings.Add(new CommandBinding(ReferencePoint, ReferencePointCommand_Executed));

        this.CommandBindings.Add(new CommandBinding(MultiLineTextAlignVert, MultiLineTextAlignVert_Executed));
        this.CommandBindings.Add(new CommandBinding(MultiLineTextAlignHorz, MultiLineTextAlignHorz_Executed));

        this.CommandBindings.Add(new CommandBinding(BarcodeTextPosition, BarcodeTextPosition_Executed));
        this.CommandBindings.Add(new CommandBinding(ShowBarcodeText, ShowBarcodeText_Executed));

        // The check digit commands take a bool, except Code 11 and MSI Plessey, whose handlers
        // cast an options value instead.
        this.CommandBindings.Add(new CommandBinding(AddCode39CheckDigit, AddCode39CheckDigit_Executed));
        this.CommandBindings.Add(new CommandBinding(AddCode39ExtendedCheckDigit, AddCode39ExtendedCheckDigit_Executed));
        this.CommandBindings.Add(new CommandBinding(AddInterleaved2Of5CheckDigit, AddInterleaved2Of5CheckDigit_Executed));
        this.CommandBindings.Add(new CommandBinding(AddStandard2Of5CheckDigit, AddStandard2Of5CheckDigit_Executed));
        this.CommandBindings.Add(new CommandBinding(AddCode11CheckDigit, AddCode11CheckDigit_Executed));

        this.CommandBindings.Add(new CommandBinding(ShowCode11CheckDigitInText, ShowCode11CheckDigitInText_Executed));
        this.CommandBindings.Add(new CommandBinding(ShowCode39CheckDigitInText, ShowCode39CheckDigitInText_Executed));
        this.CommandBindings.Add(new CommandBinding(ShowCode39ExtendedCheckDigitInText, ShowCode39ExtendedCheckDigitInText_Executed));
        this.CommandBindings.Add(new CommandBinding(ShowInterleaved2Of5CheckDigitInText, ShowInterleaved2Of5CheckDigitInText_Executed));
        this.CommandBindings.Add(new CommandBinding(ShowStandard2Of5CheckDigitInText, ShowStandard2Of5CheckDigitInText_Executed));

        this.CommandBindings.Add(new CommandBinding(AddMsiPlesseyCheckDigit, AddMsiPlesseyCheckDigit_Executed));
        this.CommandBindings.Add(new CommandBinding(ShowMsiPlesseyCheckDigitInText, ShowMsiPlesseyCheckDigitInText_Executed));

        this.CommandBindings.Add(new CommandBinding(InsertInterleaved2Of5LeadingZero, InsertInterleaved2Of5LeadingZero_Executed));

        this.CommandBindings.Add(new CommandBinding(SetCode128Subset, SetCode128Subset_Executed));
        this.CommandBindings.Add(new CommandBinding(SetGs1128TextFormat, SetGs1128TextFormat_Executed));
        this.CommandBindings.Add(new CommandBinding(SetUpcEanAddOn, SetUpcEanAddOn_Executed));
        this.CommandBindings.Add(new CommandBinding(SetQrCodeErrorCorrection, SetQrCodeErrorCorrection_Executed));
        this.CommandBindings.Add(new CommandBinding(SetQrCodeVersion, SetQrCodeVersion_Executed));
        this.CommandBindings.Add(new CommandBinding(SetDataMatrixVersion, SetDataMatrixVersion_Executed));
        this.CommandBindings.Add(new CommandBinding(SetXDimension, SetXDimension_Executed));
        this.CommandBindings.Add(new CommandBinding(SetBarcodeHeight, SetBarcodeHeight_Executed));

        // RotateLeft and RotateRight share RotateCommand and differ only in the direction passed.
        this.CommandBindings.Add(new CommandBinding(RotateLeft, RotateLeft_Executed));
        this.CommandBindings.Add(new CommandBinding(RotateRight, RotateRight_Executed));

        // The shape commands map to handlers whose names end in Changed_Executed rather than
        // matching the command names.
        this.CommandBindings.Add(new CommandBinding(SetShapeFillColor, ShapeFillChanged_Executed));
        this.CommandBindings.Add(new CommandBinding(SetShapeOutlineColor, ShapeOutlineColorChanged_Executed));
        this.CommandBindings.Add(new CommandBinding(SetShapeOutlineThickness, ShapeOutlineThicknessChanged_Executed));
        this.CommandBindings.Add(new CommandBinding(SetShapeOutlineDashes, ShapeOutlineDashesChanged_Executed));

        this.CommandBindings.Add(new CommandBinding(SetControlSource, SetControlSource_Executed));
    }

    /// <summary>
    /// Every handler in this class pushes its entry before calling Do on it. Redo later replays the
    /// same entry through Do.
    /// </summary>
    public void PushUndoCommand(AnUndo command)
    {
        _undoHistory.PushUndoCommand(command);
    }

    /// <summary>
    /// A document loaded into this window starts with an empty history: the old entries name
    /// objects of the document it replaced.
    /// </summary>
    public void ClearUndoHistory() => _undoHistory = new CommandHistory(this);

    /// <summary>
    /// Always true. MoveObjects_Executed is the one that drops a parameter that is not a Point.
    /// </summary>
    private void MoveObjects_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.CanExecute = true;
    }

    /// <summary>
    /// Zooms one slider tick up. See ZoomIn.
    /// </summary>
    private void ZoomIn_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        ZoomIn();
    }

    private void ZoomOut_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        ZoomOut();
    }

    /// <summary>
    /// WPF requeries this as the command state changes, which disables the Undo button and Ctrl+Z
    /// once the history is empty. That keeps Undo_Executed from popping an empty history.
    /// </summary>
    private void Undo_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.CanExecute = _undoHistory.CanUndo;
    }

    /// <summary>
    /// Mirrors Undo_CanExecute for the redo side of the history.
    /// </summary>
    private void Redo_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.CanExecute = _undoHistory.CanRedo;
    }

    /// <summary>
    /// Selection is not an undoable edit, so no entry is pushed. DoButtons is called after each
    /// selection change here so the ribbon follows the new selection.
    /// </summary>
    private void SelectAll_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        TheCanvas.TheCanvasSelection.SelectAll();
        TheCanvas.TheCanvasSelection.DoButtons();
    }

    /// <summary>
    /// Ctrl+D path. It clears the selection and refreshes the ribbon the same way Select All does.
    /// </summary>
    private void SelectNone_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        TheCanvas.TheCanvasSelection.ClearSelection();
        TheCanvas.TheCanvasSelection.DoButtons();
    }

    /// <summary>
    /// Reads the flag computed for the current selection, so Delete is disabled when nothing is
    /// selected.
    /// </summary>
    private void Delete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.CanExecute = TheCanvas.TheCanvasSelection.ButtonConditions.OneOrMoreSelected;
    }

    /// <summary>
    /// Rotation is undoable but ignores SuppressButtonEvents, unlike the ribbon property handlers.
    /// </summary>
    private void RotateLeft_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        RotateCommand(RotateDirection.Left);
    }

    private void RotateRight_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        RotateCommand(RotateDirection.Right);
    }

    private void SetControlSource_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        if (SuppressButtonEvents) return;
        // The parameter cast is a precondition. A null or a value of another type throws rather
        // than being ignored. This applies to every handler below that casts e.Parameter, except
        // Bold, Italic and Underline, which take the null of a Ctrl+B/I/U gesture through ToggleValue.
        var sourceString = (string)e.Parameter;
        // The entry is built from the whole canvas and the source string. It decides for itself
        // which objects it applies to.
        var info = new SetControlSourceUndo(TheCanvas, sourceString);
        PushUndoCommand(info);
        info.Do();
        // The Control Source box follows a binding set from an object's context menu as well.
        TheCanvas.TheCanvasSelection.DoButtons();
    }

    /// <summary>
    /// Shows or hides the human-readable text under the selected barcodes. The bool parameter is
    /// the new state, not a request to toggle.
    /// </summary>
    private void ShowBarcodeText_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        if (SuppressButtonEvents) return;
        var showText = (bool)e.Parameter;
        var info = new ShowBarcodeTextUndo(TheCanvas, showText);
        PushUndoCommand(info);
        info.Do();
    }

    /// <summary>
    /// Same pattern as ShowBarcodeText_Executed, with the bool choosing whether a Code 39 check
    /// digit is added.
    /// </summary>
    private void AddCode39CheckDigit_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        if (SuppressButtonEvents) return;
        var addCheckDigit = (bool)e.Parameter;
        var info = new AddCode39CheckDigitUndo(TheCanvas, addCheckDigit);
        PushUndoCommand(info);
        info.Do();
    }
    /// <summary>
    /// Whether the Code 39 check digit also appears in the printed text. The bool is the new state.
    /// </summary>
    private void ShowCode39CheckDigitInText_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        if (SuppressButtonEvents) return;
        var show = (bool)e.Parameter;
        var info = new ShowCode39CheckDigitInTextUndo(TheCanvas, show);
        PushUndoCommand(info);
        info.Do();
    }

    /// <summary>
    /// Code 11 takes an options value rather than a bool, so the ribbon must pass a
    /// Code11CheckDigitOptions.
    /// </summary>
    private void AddCode11CheckDigit_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        if (SuppressButtonEvents) return;
        var options = (Code11CheckDigitOptions)e.Parameter;
        var info = new AddCode11CheckDigitUndo(TheCanvas, options);
        PushUndoCommand(info);
        info.Do();
    }
    private void ShowCode11CheckDigitInText_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        if (SuppressButtonEvents) return;
        var show = (bool)e.Parameter;
        var info = new ShowCode11CheckDigitInTextUndo(TheCanvas, show);
        PushUndoCommand(info);
        info.Do();
    }

    /// <summary>
    /// Same pattern for Code 39 Extended. The bool is the new state.
    /// </summary>
    private void AddCode39ExtendedCheckDigit_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        if (SuppressButtonEvents) return;
        var addCheckDigit = (bool)e.Parameter;
        var info = new AddCode39ExtendedCheckDigitUndo(TheCanvas, addCheckDigit);
        PushUndoCommand(info);
        info.Do();
    }
    private void ShowCode39ExtendedCheckDigitInText_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        if (SuppressButtonEvents) return;
        var show = (bool)e.Parameter;
        var info = new ShowCode39ExtendedCheckDigitInTextUndo(TheCanvas, show);
        PushUndoCommand(info);
        info.Do();
    }

    /// <summary>
    /// Same pattern for Interleaved 2 of 5. The bool is the new state.
    /// </summary>
    private void AddInterleaved2Of5CheckDigit_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        if (SuppressButtonEvents) return;
        var addCheckDigit = (bool)e.Parameter;
        var info = new AddInterleaved2Of5CheckDigitUndo(TheCanvas, addCheckDigit);
        PushUndoCommand(info);
        info.Do();
    }
    private void ShowInterleaved2Of5CheckDigitInText_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        if (SuppressButtonEvents) return;
        var show = (bool)e.Parameter;
        var info = new ShowInterleaved2Of5CheckDigitInTextUndo(TheCanvas, show);
        PushUndoCommand(info);
        info.Do();
    }

    /// <summary>
    /// Same pattern for Standard 2 of 5. The bool is the new state.
    /// </summary>
    private void AddStandard2Of5CheckDigit_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        if (SuppressButtonEvents) return;
        var addCheckDigit = (bool)e.Parameter;
        var info = new AddStandard2Of5CheckDigitUndo(TheCanvas, addCheckDigit);
        PushUndoCommand(info);
        info.Do();
    }
    private void ShowStandard2Of5CheckDigitInText_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        if (SuppressButtonEvents) return;
        var show = (bool)e.Parameter;
        var info = new ShowStandard2Of5CheckDigitInTextUndo(TheCanvas, show);
        PushUndoCommand(info);
        info.Do();
    }

    /// <summary>
    /// MSI Plessey, like Code 11, takes an options value instead of a bool.
    /// </summary>
    private void AddMsiPlesseyCheckDigit_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        if (SuppressButtonEvents) return;
        var options = (MsiPlesseyCheckDigitOptions)e.Parameter;
        var info = new AddMsiPlesseyCheckDigitUndo(TheCanvas, options);
        PushUndoCommand(info);
        info.Do();
    }
    private void ShowMsiPlesseyCheckDigitInText_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        if (SuppressButtonEvents) return;
        var show = (bool)e.Parameter;
        var info = new ShowMsiPlesseyCheckDigitInTextUndo(TheCanvas, show);
        PushUndoCommand(info);
        info.Do();
    }

    /// <summary>
    /// The bool is the new state of the leading-zero option for Interleaved 2 of 5 barcodes.
    /// </summary>
    private void InsertInterleaved2Of5LeadingZero_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        if (SuppressButtonEvents) return;
        var insert = (bool)e.Parameter;
        var info = new InsertInterleaved2Of5LeadingZeroUndo(TheCanvas, insert);
        PushUndoCommand(info);
        info.Do();
    }

    /// <summary>
    /// The parameter must be a boxed Code128Subset. Any other type, or null, throws at the cast.
    /// </summary>
    private void SetCode128Subset_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        if (SuppressButtonEvents) return;
        var subset = (Code128Subset)e.Parameter;
        var info = new SetCode128SubsetUndo(TheCanvas, subset);
        PushUndoCommand(info);
        info.Do();
    }

    /// <summary>
    /// The parameter must be a boxed Gs1AiTextFormat.
    /// </summary>
    private void SetGs1128TextFormat_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        if (SuppressButtonEvents) return;
        var format = (Gs1AiTextFormat)e.Parameter;
        var info = new SetGs1128TextFormatUndo(TheCanvas, format);
        PushUndoCommand(info);
        info.Do();
    }

    /// <summary>
    /// The parameter must be a boxed AddOnOptions. The entry class spells Addon with a lower-case
    /// o.
    /// </summary>
    private void SetUpcEanAddOn_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        if (SuppressButtonEvents) return;
        var addOn = (AddOnOptions)e.Parameter;
        var info = new SetUpcEanAddonUndo(TheCanvas, addOn);
        PushUndoCommand(info);
        info.Do();
    }

    /// <summary>
    /// The error correction level arrives as a plain int, so the caller must box an int, not an
    /// enum value.
    /// </summary>
    private void SetQrCodeErrorCorrection_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        if (SuppressButtonEvents) return;
        var ec = (int)e.Parameter;
        var info = new SetQrCodeErrorCorrectionUndo(TheCanvas, ec);
        PushUndoCommand(info);
        info.Do();
    }
    /// <summary>
    /// The QR version also arrives as an int.
    /// </summary>
    private void SetQrCodeVersion_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        if (SuppressButtonEvents) return;
        var version = (int)e.Parameter;
        var info = new SetQrCodeVersionUndo(TheCanvas, version);
        PushUndoCommand(info);
        info.Do();
    }

    /// <summary>
    /// The Data Matrix size is a DataMatrixSize from the SynoDor.DataMatrix namespace imported at
    /// the top.
    /// </summary>
    private void SetDataMatrixVersion_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        if (SuppressButtonEvents) return;
        var version = (DataMatrixSize)e.Parameter;
        var info = new SetDataMatrixVersionUndo(TheCanvas, version);
        PushUndoCommand(info);
        info.Do();
    }
    /// <summary>
    /// Unboxing needs exactly a double. A ribbon control that supplies a boxed int or decimal would
    /// throw here.
    /// </summary>
    private void SetXDimension_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        if (SuppressButtonEvents) return;
        var xDimensionInMm = (double)e.Parameter;
        var info = new SetXDimensionUndo(TheCanvas, xDimensionInMm);
        PushUndoCommand(info);
        info.Do();
    }
    /// <summary>
    /// Same unboxing rule as SetXDimension_Executed: the parameter must be a boxed double.
    /// </summary>
    private void SetBarcodeHeight_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        if (SuppressButtonEvents) return;
        var heightInMm = (double)e.Parameter;
        var info = new SetBarcodeHeightUndo(TheCanvas, heightInMm);
        PushUndoCommand(info);
        info.Do();
    }

    /// <summary>
    /// The parameter must be a boxed BarcodeTextPosition. The command and the enum share that name.
    /// </summary>
    private void BarcodeTextPosition_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        if (SuppressButtonEvents) return;
        var position = (BarcodeTextPosition)e.Parameter;
        var info = new BarcodeTextPositionUndo(TheCanvas, position);
        PushUndoCommand(info);
        info.Do();
    }

    /// <summary>
    /// Sets the selected objects' reference point. The cast happens inline, so a wrong parameter
    /// throws before any entry is pushed.
    /// </summary>
    private void ReferencePointCommand_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        if (SuppressButtonEvents) return;
        var info = new ReferencePointUndo(TheCanvas, (ReferencePointPosition) e.Parameter);
        PushUndoCommand(info);
        info.Do();
    }

    /// <summary>
    /// Vertical alignment of multi-line text. The parameter must be a MultiLineTextAlignVert.
    /// </summary>
    private void MultiLineTextAlignVert_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        if (SuppressButtonEvents) return;
        var info = new TextAlignVertUndo(TheCanvas, (MultiLineTextAlignVert)e.Parameter);
        PushUndoCommand(info);
        info.Do();
    }
    
    /// <summary>
    /// Horizontal alignment of multi-line text. The parameter must be a MultiLineTextAlignHorz.
    /// </summary>
    private void MultiLineTextAlignHorz_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        if (SuppressButtonEvents) return;
        var info = new TextAlignHorzUndo(TheCanvas, (MultiLineTextAlignHorz)e.Parameter);
        PushUndoCommand(info);
        info.Do();
    }

    /// <summary>
    /// Raised by FontNameCombo_SelectionChanged with the selected value's string.
    /// </summary>
    private void SetFontName_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        if (SuppressButtonEvents) return;
        var fontName = (string)e.Parameter;
        var info = new SetFontNameUndo(TheCanvas, fontName);
        PushUndoCommand(info);
        info.Do();
    }

    /// <summary>
    /// The entry takes only the canvas, so the new size is worked out inside it. That is why the
    /// ribbon is refreshed afterwards: the font size box must show the result.
    /// </summary>
    private void IncreaseFontSize_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        if (SuppressButtonEvents) return;
        var info = new IncreaseFontSizeUndo(TheCanvas);
        PushUndoCommand(info);
        info.Do();
        TheCanvas.TheCanvasSelection.DoButtons();
    }

    /// <summary>
    /// Mirror of IncreaseFontSize_Executed. It also refreshes the ribbon afterwards.
    /// </summary>
    private void DecreaseFontSize_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        if (SuppressButtonEvents) return;
        var info = new DecreaseFontSizeUndo(TheCanvas);
        PushUndoCommand(info);
        info.Do();
        TheCanvas.TheCanvasSelection.DoButtons();
    }

    /// <summary>
    /// The size was already converted to DIU by the font size box handlers. No ribbon refresh
    /// follows, because the box already shows the chosen value.
    /// </summary>
    private void SetFontSizeDIU_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        if (SuppressButtonEvents) return;
        var fontSizeDiu = (double) e.Parameter;
        var info = new SetFontSizeDiuUndo(TheCanvas, fontSizeDiu);
        PushUndoCommand(info);
        info.Do();
    }

    /// <summary>
    /// The ribbon toggles pass their new IsChecked. The Ctrl+B/I/U gestures pass no parameter: they
    /// flip the toggle, if it is enabled (that is, font objects are selected), and use its new
    /// state. Null means there is nothing to apply.
    /// </summary>
    private static bool? ToggleValue(ExecutedRoutedEventArgs e, Fluent.ToggleButton button)
    {
        // A ribbon toggle passes its new IsChecked as the parameter, and that value is used as
        // given.
        if (e.Parameter != null) return (bool)e.Parameter;
        // A disabled toggle means no font objects are selected, so the shortcut does nothing.
        if (!button.IsEnabled) return null;
        // IsChecked is a nullable bool. A null or false becomes true and a true becomes false, so
        // an indeterminate toggle turns on.
        button.IsChecked = button.IsChecked != true;
        return button.IsChecked;
    }

    /// <summary>
    /// The ribbon toggle and Ctrl+B both land here. A null from ToggleValue means the gesture had
    /// nothing to apply to.
    /// </summary>
    private void ToggleBold_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        if (SuppressButtonEvents) return;
        var value = ToggleValue(e, buttonBold);
        if (value == null) return;
        var info = new ToggleBoldUndo(TheCanvas, value.Value);
        PushUndoCommand(info);
        info.Do();
    }

    private void ToggleItalic_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        if (SuppressButtonEvents) return;
        var value = ToggleValue(e, buttonItalic);
        if (value == null) return;
        var info = new ToggleItalicUndo(TheCanvas, value.Value);
        PushUndoCommand(info);
        info.Do();
    }

    private void ToggleUnderline_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        if (SuppressButtonEvents) return;
        var value = ToggleValue(e, buttonUnderline);
        if (value == null) return;
        var info = new ToggleUnderlineUndo(TheCanvas, value.Value);
        PushUndoCommand(info);
        info.Do();
    }

    /// <summary>
    /// No gesture raises this command, so the parameter is always the toggle's bool and is cast
    /// directly.
    /// </summary>
    private void ToggleStrikethrough_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        if (SuppressButtonEvents) return;
        var value = (bool)e.Parameter;
        var info = new ToggleStrikethroughUndo(TheCanvas, value);
        PushUndoCommand(info);
        info.Do();
    }

    /// <summary>
    /// Color is a struct, so the parameter must be a boxed Color. A Brush or a string would throw.
    /// </summary>
    private void TextColorChanged_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        if (SuppressButtonEvents) return;
        var color = (Color)e.Parameter;
        var info = new TextColorUndo(TheCanvas, color);
        PushUndoCommand(info);
        info.Do();
    }

    /// <summary>
    /// Same cast rule as the text colour: a boxed Color that applies to the selected barcodes.
    /// </summary>
    private void BarcodeColorChanged_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        if (SuppressButtonEvents) return;
        var color = (Color)e.Parameter;
        var info = new BarcodeColorUndo(TheCanvas, color);
        PushUndoCommand(info);
        info.Do();
    }

    /// <summary>
    /// The label rectangle comes from the canvas at run time. The true flag selects the horizontal
    /// axis, and the Vert handler passes false.
    /// </summary>
    private void AlignCenterInLabelHorz_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        var info = new AlignObjectsUndo(TheCanvas, TheCanvas.GetLabelRectOnCanvas(), true);
        PushUndoCommand(info);
        info.Do();
    }

    private void AlignCenterInLabelVert_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        var info = new AlignObjectsUndo(TheCanvas, TheCanvas.GetLabelRectOnCanvas(), false);
        PushUndoCommand(info);
        info.Do();
    }

    /// <summary>
    /// This produces two undo entries, so one Undo reverts only the vertical centring and a second
    /// reverts the horizontal.
    /// </summary>
    private void AlignCenterInLabelBoth_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        AlignCenterInLabelHorz_Executed(sender, e);
        AlignCenterInLabelVert_Executed(sender, e);
    }


    private void Print_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        // The tab is chosen first, so the opening backstage restores the print tab.
        PrintPreviewBackstage.IsSelected = true;
        TheBackstage.IsOpen = true;
    }

    /// <summary>
    /// The four arrange handlers change stacking order through their own undo entries. They take no
    /// parameter.
    /// </summary>
    private void ArrangeBringToFront_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        var info = new ArrangeBringToFrontUndo(TheCanvas);
        PushUndoCommand(info);
        info.Do();
    }
    private void ArrangeBringForward_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        var info = new ArrangeBringForwardUndo(TheCanvas);
        PushUndoCommand(info);
        info.Do();
    }
    private void ArrangeSendBackward_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        var info = new ArrangeSendBackwardUndo(TheCanvas);
        PushUndoCommand(info);
        info.Do();
    }
    private void ArrangeSendToBack_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        var info = new ArrangeSendToBackUndo(TheCanvas);
        PushUndoCommand(info);
        info.Do();
    }

    /// <summary>
    /// The parameter must be an AlignObjectsPosition. This overload of AlignObjectsUndo aligns
    /// objects to each other rather than to the label.
    /// </summary>
    private void AlignObjects_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        var info = new AlignObjectsUndo(TheCanvas, (AlignObjectsPosition)e.Parameter);
        PushUndoCommand(info);
        info.Do();
    }

    /// <summary>
    /// Shared by both rotate handlers, so left and right rotations go through one undo path.
    /// </summary>
    private void RotateCommand(RotateDirection whichWay)
    {
        var info = new RotateUndo(TheCanvas, whichWay);
        PushUndoCommand(info);
        info.Do();
    }

    private void MoveObjects_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        // Using as with a nullable struct yields null for a missing parameter or one of another
        // type. This handler ignores those instead of throwing.
        var thePoint = e.Parameter as Point?;
        if (thePoint == null) return;
        var info = new MoveUndo(TheCanvas, thePoint.Value);
        PushUndoCommand(info);
        info.Do();
    }

    /// <summary>
    /// The tuple holds the resized objects, and lists of Rect and Point values for them. Anything
    /// else is ignored.
    /// </summary>
    private void ResizeObjectsComplete_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        var resizeInfo = e.Parameter as Tuple<List<ACanvasObject>, List<Rect>, List<Point>>;
        if (resizeInfo == null) return;
        // Only pushed, never done here, since the resize has already happened. Redo will still
        // call Do on it.
        var info = new ResizeUndo(TheCanvas, resizeInfo);
        PushUndoCommand(info);
        TheCanvas.TheCanvasSelection.DoButtons();
    }

    private void New_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        TheDocument.New();
    }

    private void Save_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        TheDocument.Save();
    }

    private void SaveAs_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        TheDocument.SaveAs();
    }

    /// <summary>
    /// MruGallery_SelectionChanged passes a file path. An Open raised without a parameter gives
    /// null here.
    /// </summary>
    private void Open_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        TheDocument.OpenFileFromMenu(e.Parameter as string);
    }

    /// <summary>
    /// Stores the path, then rebuilds the gallery from a fresh MruCollection, so the list shown is
    /// what was stored rather than an in-memory copy.
    /// </summary>
    public void AddFileToMru(string filePath)
    {
        MruCollection.SaveFileToMru(filePath);
        MruGallery.ItemsSource = new MruCollection().RetrieveTheList();
    }

    /// <summary>
    /// Mirror of AddFileToMru. The gallery is rebuilt after the removal.
    /// </summary>
    public void RemoveFileFromMru(string filePath)
    {
        MruCollection.RemoveFileFromMru(filePath);
        MruGallery.ItemsSource = new MruCollection().RetrieveTheList();
    }

    private void MruGallery_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // Clearing the selection on the next line raises this event again. The pattern test then
        // returns early because SelectedItem is null.
        if (MruGallery.SelectedItem is not MruItem item) return;
        // The selection is cleared first, so the same entry can be chosen again.
        MruGallery.SelectedItem = null;
        // Routed through the Open command so the gallery and the menu share Open_Executed.
        ApplicationCommands.Open.Execute(item.FullFilePath, this);
    }

    /// <summary>
    /// Moves an object by the same distance along both axes. A distance of 6 shifts it 6 right and
    /// 6 down.
    /// </summary>
    private static void OffsetObjectPosition(ACanvasObject canvasObject, double distance)
    {
        var oldX = Canvas.GetLeft(canvasObject);
        Canvas.SetLeft(canvasObject, oldX + distance);
        var oldY = Canvas.GetTop(canvasObject);
        Canvas.SetTop(canvasObject, oldY + distance);
    }

    /// <summary>
    /// Offset used by the next paste. Copy sets it to 6 and Cut to 0, and each paste uses it and
    /// then adds 6. After a copy, three pastes land at offsets 6, 12 and 18. After a cut, the first
    /// paste returns to the original spot at 0, then 6 and 12 follow.
    /// </summary>
    private double _insertOffset;

    /// <summary>
    /// Copying changes nothing on the canvas, so no undo entry is pushed.
    /// </summary>
    private void Copy_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        Serializer.CopyCanvasObjectsToClipboard(TheCanvas.TheCanvasSelection.SelectedCanvasObjects);
        _insertOffset = 6d;
    }

    /// <summary>
    /// A cut removes objects, so it goes through an undo entry. The offset resets so the first
    /// paste lands where the objects were.
    /// </summary>
    private void Cut_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        var info = new CutUndo(TheCanvas);
        PushUndoCommand(info);
        info.Do();
        _insertOffset = 0d;
    }

    /// <summary>
    /// The entry is built with the offset for this paste. The increment afterwards only affects the
    /// next paste.
    /// </summary>
    private void Paste_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        var info = new PasteUndo(TheCanvas, _insertOffset);
        PushUndoCommand(info);
        info.Do();
        _insertOffset += 6d;
    }

    /// <summary>
    /// No undo entry is pushed here. The canvas handles the new object's insertion itself.
    /// </summary>
    private void InsertNewSingleObject_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        TheCanvas.NewInsert((CanvasObjectType)e.Parameter);
    }

    /// <summary>
    /// The parameter must be a boxed Symbology, which is passed to the canvas with the Barcode
    /// object type.
    /// </summary>
    private void InsertNewSingleBarcode_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        var barcodeType = (Symbology)e.Parameter;
        TheCanvas.NewInsert(CanvasObjectType.Barcode, barcodeType);
    }

    /// <summary>
    /// Any parameter that is not a CanvasObjectCreationInfo array reaches InsertUndoNew as null.
    /// </summary>
    private void InsertObjects_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        var info = new InsertUndoNew(TheCanvas, e.Parameter as CanvasObjectCreationInfo[]);
        PushUndoCommand(info);
        info.Do();
    }

    private void Delete_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        // The entry captures the selected objects before Do removes them.
        var info = new DeleteUndo(TheCanvas, TheCanvas.TheCanvasSelection.SelectedCanvasObjects);
        PushUndoCommand(info);
        info.Do();
        // The selection is cleared after the delete so it does not keep the removed objects.
        TheCanvas.TheCanvasSelection.ClearSelection();
        TheCanvas.TheCanvasSelection.DoButtons();
    }

    private void Undo_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        // Safe to pop without a check only because Undo_CanExecute gates this handler. The
        // selection is cleared because the restored state may not match it.
        _undoHistory.PopUndoCommand().Undo();
        TheCanvas.TheCanvasSelection.ClearSelection();
        TheCanvas.TheCanvasSelection.DoButtons();
    }
    
    private void Redo_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        // Redo replays the entry through Do and leaves the selection as it is, unlike Undo.
        _undoHistory.PopRedoCommand().Do();
    }

    /// <summary>
    /// The three shape colour and thickness handlers follow the same guard, cast, push, Do pattern.
    /// </summary>
    private void ShapeFillChanged_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        if (SuppressButtonEvents) return;
        var color = (Color)e.Parameter;
        var info = new ShapeFillColorUndo(TheCanvas, color);
        PushUndoCommand(info);
        info.Do();
    }

    private void ShapeOutlineColorChanged_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        if (SuppressButtonEvents) return;
        var color = (Color)e.Parameter;
        var info = new ShapeOutlineColorUndo(TheCanvas, color);
        PushUndoCommand(info);
        info.Do();
    }
    private void ShapeOutlineDashesChanged_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        if (SuppressButtonEvents) return;
        // Using as lets a null or non-DashStyle parameter through as null. The entry receives it
        // unchanged and nothing throws here.
        var dashStyle = e.Parameter as DashStyle;
        var info = new ShapeOutlineDashesUndo(TheCanvas, dashStyle);
        PushUndoCommand(info);
        info.Do();
    }

    private void ShapeOutlineThicknessChanged_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        if (SuppressButtonEvents) return;
        // The thickness must be a boxed double.
        var thickness = (double)e.Parameter;
        var info = new ShapeOutlineThicknessUndo(TheCanvas, thickness);
        PushUndoCommand(info);
        info.Do();
    }

    /// <summary>
    /// Created in the constructor with this window. The file commands, the Loaded handler and the
    /// closing check all go through it.
    /// </summary>
    public Document TheDocument { get; set; }

    /// <summary>
    /// Zoom as a ratio, so 1.0 is 100%. It is kept between 0.1 and 6.0 by ReloadZoomMainWindow and
    /// the slider mapping.
    /// </summary>
    private double _zoomLevelMainWindow = 1.0;
    /// <summary>
    /// Starts true, so the first layout fits the label into the view. It is turned off by any
    /// manual zoom.
    /// </summary>
    private bool _zoomAutoMainWindow = true;

    /// <summary>
    /// Settings are loaded before InitializeComponent. RibbonWindow_SourceInitialized later reads
    /// the window placement and grid row height from them.
    /// </summary>
    public TheMainWindow()
    {
        MyDebug.DebugLog("TheMainWindow ctor");
        UserSettings.CopyFilesOnFirstRun();
        UserSettings.LoadSettingsFromDatabase();
        // DataContext is set before InitializeComponent, so bindings in the markup resolve against
        // this window as they are created.
        DataContext = this;
        InitializeComponent();
        // The items are strings in the current culture, as RibbonToggler selects them by text.
        FontSizeCombo.ItemsSource = RibbonResources.FontSizesInPoints.Select(size => size.ToString(CultureInfo.CurrentCulture)).ToList();
        // Bindings are added before the first DoButtons call and before the document exists.
        AddCommandBindings();
        TheCanvas.TheCanvasSelection.DoButtons();
        TheDocument = new Document(this);
        // The Open tab lists the recent files from the start; AddFileToMru and RemoveFileFromMru
        // refresh it later.
        MruGallery.ItemsSource = RibbonResources.MruItemsList;
        Loaded += TheMainWindow_Loaded;
        // The history is created after the bindings, so Undo/Redo CanExecute queries must not run
        // before this point.
        _undoHistory = new CommandHistory(this);

        // Opening the backstage triggers the preview refresh for Print or Export.
        TheBackstage.IsOpenChanged += TheBackstageOnIsOpenChanged;

        BuyNowGroupHeader.Visibility = Visibility.Visible;
        MyDebug.DebugLog("TheMainWindow ctor complete");
    }

    private void TheBackstageOnIsOpenChanged(object sender, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
    {
        // When the backstage opens on Print or Export, that tab restores its print options and
        // reloads its preview.
        if (TheBackstage.IsOpen && PrintPreviewBackstage.IsSelected)
        {
            PrintPreviewLeftSideControl.BackstageOpened();
        }
        else if (TheBackstage.IsOpen && ExportBackstage.IsSelected)
        {
            ExportControl.BackstageOpened();
        }
    }

    private void BackstageTabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (!(e.Source is BackstageTabControl)) return;
        if (PrintPreviewBackstage.IsSelected) PrintPreviewLeftSideControl.ReloadPreview();
        else if (ExportBackstage.IsSelected) ExportControl.ReloadPreview();
    }

    private void BackstageTabControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
    }

    /// <summary>
    /// Runs once the window is laid out, so the document it creates or opens can be zoomed against
    /// real viewport sizes.
    /// </summary>
    private void TheMainWindow_Loaded(object sender, RoutedEventArgs e)
    {
        MyDebug.DebugLog("TheMainWindow_Loaded");
        // Element 0 is the executable path, so a length above 1 means at least one real argument.
        var arguments = Environment.GetCommandLineArgs();
        if (arguments.Length > 1)
        {
            var fileName = arguments[1];
            // The comparison ignores case, so NEW also matches. This form needs four more
            // arguments: a label id and an x and y position, parsed with the invariant culture.
            if (fileName.ToLower() == "new")
            {
                var labelId = int.Parse(arguments[2], NumberFormatInfo.InvariantInfo);
                var mainWindowX = Convert.ToDouble(arguments[3], NumberFormatInfo.InvariantInfo);
                var mainWindowY = Convert.ToDouble(arguments[4], NumberFormatInfo.InvariantInfo);
                // The window opens 25 DIU right of and below the given position. With 100 and 200
                // it lands at 125, 225.
                Left = mainWindowX + 25;
                Top = mainWindowY + 25;
                TheDocument.NewFileContinue(labelId);
            }
            else
            {
                // Any other first argument is treated as a file to open.
                TheDocument.OpenFromCommandPrompt(fileName);
            }
        }
        else
        {
            // With no arguments, a new document starts with the fixed label id 824.
            TheDocument.NewFileContinue(824);
        }
        MyDebug.DebugLog("TheMainWindow_Loaded complete");
    }

    /// <summary>
    /// With 50 rows, 20 passing the filter and 3 selected, this shows "Selected 3 of 20 Filtered
    /// Rows (Total Rows 50)". With no filter active, it shows "Selected 3 of 50 Rows".
    /// </summary>
    private void UpdateStatusBarTextBlock() 
    {
        var total = DataGridData.AllItems.Count;
        var filtered = DataGridData.FilteredRowsCount();

        var theText = total == filtered 
            ? $"Selected {DataGridData.SelectedItems.Count} of {total} Rows" 
            : $"Selected {DataGridData.SelectedItems.Count} of {filtered} Filtered Rows (Total Rows {total})";

        statusBarTextRecords.Text = theText;
    }

    /// <summary>
    /// Set around every programmatic slider assignment, so ZoomSliderMainWindow_ValueChanged does
    /// not treat it as the user zooming and turn off fit-to-window.
    /// </summary>
    bool _ignoreSliderEvent;
    private void ZoomSliderMainWindow_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
    {
        // Changes before the window has loaded are ignored, along with those made while
        // _ignoreSliderEvent is set.
        if (_ignoreSliderEvent || !IsLoaded) return;
        // Dragging the slider is a manual zoom, so fit-to-window is switched off first.
        SetZoomAutoMainWindow(false);
        _zoomLevelMainWindow = ZoomSliderValueToZoomRatio(e.NewValue);
        ReloadZoomMainWindow();
    }

    /// <summary>
    /// Scrolls to the middle of the scrollable range, less the ruler height. With 400 scrollable
    /// and a ruler of 20, the horizontal offset is 190.
    /// </summary>
    private void CenterScreenSynoDor()
    {
        TheScrollViewer.ScrollToHorizontalOffset((TheScrollViewer.ScrollableWidth - RulerAdorner.RulerHeight) * 0.5);
        TheScrollViewer.ScrollToVerticalOffset((TheScrollViewer.ScrollableHeight - RulerAdorner.RulerHeight) * 0.5);
    }

    private void TheScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
    {
        // ScrollChanged bubbles from nested scroll viewers, such as text boxes, so only this
        // viewer's own changes are handled.
        if (!Equals(e.Source, TheScrollViewer)) return;
        // In fit mode, any scroll change refits the zoom without re-centring, including a viewport
        // resize when the window is resized.
        if (IsLoaded && _zoomAutoMainWindow) ReloadZoomMainWindow(true, false);
        
        // An extent change means the canvas size changed, for instance after a new zoom through
        // LayoutTransform. The view is then re-centred without zooming again.
        if (Math.Abs(e.ExtentHeightChange) > 0 || Math.Abs(e.ExtentWidthChange) > 0)
        {
            ReloadZoomMainWindow(false);
        }

        double xOffset;
        // When the content is narrower than the viewport it sits centred, so the offset is half
        // the spare space. With a viewport of 800 and an extent of 600, xOffset is 100. Otherwise
        // it is the negated scroll position.
        if (TheScrollViewer.ViewportWidth > TheScrollViewer.ExtentWidth) xOffset = (TheScrollViewer.ViewportWidth - TheScrollViewer.ExtentWidth) / 2.0;
        else xOffset = -TheScrollViewer.HorizontalOffset;

        double yOffset;
        if (TheScrollViewer.ViewportHeight > TheScrollViewer.ExtentHeight) yOffset = (TheScrollViewer.ViewportHeight - TheScrollViewer.ExtentHeight) / 2.0;
        else yOffset = -TheScrollViewer.VerticalOffset;

        if (TheCanvas.RulerAdorner == null)
        {
            MyDebug.DebugLog("Ruler Adorner is null");
        }

        if (TheCanvas.RulerAdorner != null)
        {
            var labelRect = TheCanvas.GetLabelRectOnCanvas();
            // The label's canvas position is scaled by the current zoom. With xOffset 100, a label
            // left of 50 and a zoom of 2, the ruler origin sits at 200.
            TheCanvas.RulerAdorner.SetPosition(xOffset + labelRect.Left * TheCanvas.ZoomRatio, yOffset + labelRect.Top * TheCanvas.ZoomRatio);
        }

    }

    /// <summary>
    /// Changes the label layout behind the objects.
    /// </summary>
    private void ChangeLabel_Click(object sender, RoutedEventArgs e)
    {
        var theDialog = new LabelSelectionDialog(TheCanvas.SelectedLabel)
        {
            Owner = this
        };
        var result = theDialog.ShowDialog();
        const bool okPressed = true;
        // ShowDialog returns a nullable bool. Both false and null leave the current label
        // unchanged.
        if (result != okPressed) return;
        TheCanvas.SetNewBackgroundLabel(theDialog.SelectedLabelLayout);
        // The label is saved with the document but has no undo entry, so it marks the change here.
        TheDocument.IsDirty = true;
    }

    /// <summary>
    /// The items are strings in the current culture, so they are parsed with the same culture. The
    /// point size is converted to DIU before the command is raised.
    /// </summary>
    private void FontSizeCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (!IsLoaded) return;
        if (e.AddedItems != null && e.AddedItems.Count > 0)
        {
            var valid = double.TryParse(e.AddedItems[0].ToString(), NumberStyles.Number, CultureInfo.CurrentCulture, out var value);
            if (valid)
            {
                value = MyMath.PointSizeToDiu(value);
                // With a null target, the command is raised on the element with keyboard focus and
                // bubbles up to this window's binding.
                SetFontSizeDiu.Execute(value, null);
            }
        }
    }

    /// <summary>
    /// LostFocus bubbles, so it also fires when focus moves between the combo's own parts. The two
    /// checks below skip those cases.
    /// </summary>
    private void FontSizeCombo_OnLostFocus(object sender, RoutedEventArgs e)
    {
        var comboBox = (ComboBox)sender;
        if (comboBox.IsDropDownOpen)
        {
            return;
        }
        // Only an editable ComboBox template contains PART_EditableTextBox, so the combo must stay
        // editable for this cast to work.
        var editableTextBox = (TextBox)comboBox.Template.FindName("PART_EditableTextBox", comboBox);
        if (editableTextBox.IsFocused)
        {
            return;
        }
        // Text that does not parse as a number is left in the box, and no size is applied.
        var valid = double.TryParse(comboBox.Text, NumberStyles.Number, CultureInfo.CurrentCulture, out var value);
        if (valid)
        {
            var rounded = MyMath.RoundToHalfPoint(value);
            // The rounded value is written back so the box shows the size that is actually
            // applied.
            FontSizeCombo.Text = rounded.ToString(CultureInfo.CurrentCulture);
            SetFontSizeDiu.Execute(MyMath.PointSizeToDiu(rounded), null);
        }
    }

    /// <summary>
    /// Enter applies a typed size at once, the same way losing focus does.
    /// </summary>
    private void FontSizeCombo_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Enter)
        {
            var comboBox = (ComboBox)sender;
            var valid = double.TryParse(comboBox.Text, NumberStyles.Number, CultureInfo.CurrentCulture, out var value);
            if (valid)
            {
                var rounded = MyMath.RoundToHalfPoint(value);
                FontSizeCombo.Text = rounded.ToString(CultureInfo.CurrentCulture);
                SetFontSizeDiu.Execute(MyMath.PointSizeToDiu(rounded), null);
            }
        }
    }

    /// <summary>
    /// Both guards are needed because the combo's selection also changes while the ribbon is being
    /// filled and before load.
    /// </summary>
    private void FontNameCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (SuppressButtonEvents) return;
        if (!IsLoaded) return;
        if (FontNameCombo.SelectedValue != null) SetFontName.Execute(FontNameCombo.SelectedValue.ToString(), null);
    }

    private void ImportExcelButton_Click(object sender, RoutedEventArgs e)
    {
        ImportFromExcel();
    }

    /// <summary>
    /// The window dims to 75% opacity while the modal dialogs are open. The second step runs only
    /// when step one returns true, and opacity is restored either way.
    /// </summary>
    public void ImportFromExcel()
    {
        Opacity = 0.75;
        var importDataStepOne = new ImportDataStepOne(ImportDataStepOne.TypeOfDataFile.Excel) { Owner = this };
        importDataStepOne.ShowDialog();
        if (importDataStepOne.DialogResult == true)
        {
            var wizard = new ImportExcelFilePage2(importDataStepOne.FileName) { Owner = this };
            wizard.ShowDialog();
        }
        Opacity = 1.0;
    }

    private void ImportAccessButton_Click(object sender, RoutedEventArgs e)
    {
        ImportFromAccess();
    }

    /// <summary>
    /// Same two-step flow as ImportFromExcel, with the Access import wizard as the second step.
    /// </summary>
    public void ImportFromAccess()
    {
        Opacity = 0.75;
        var importDataStepOne = new ImportDataStepOne(ImportDataStepOne.TypeOfDataFile.Access) { Owner = this };
        importDataStepOne.ShowDialog();
        if (importDataStepOne.DialogResult == true)
        {
            var wizard = new ImportAccess(importDataStepOne.FileName) { Owner = this };
            wizard.ShowDialog();
        }
        Opacity = 1.0;
    }

    private void AddColumnButton_Click(object sender, RoutedEventArgs e)
    {
        DataGridData.AddColumn();
    }

    /// <summary>
    /// Clearing the table has no undo entry, so it asks for confirmation first.
    /// </summary>
    private void ClearTableButton_Click(object sender, RoutedEventArgs e)
    {
        if (MessageBox.Show(this, "Remove all records from the data table?", "Are you sure?",
            MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            DataGridData.ClearTable();
    }

    /// <summary>
    /// The new column is added only when the wizard returns true, using the sequence it built.
    /// </summary>
    private void AddAutoColumnButton_Click(object sender, RoutedEventArgs e)
    {
        Opacity = 0.75;
        var wizard = new InsertAutoColumn { Owner = this };
        wizard.ShowDialog();
        if (wizard.DialogResult == true)
            DataGridData.AddAutonumberColumn(wizard.TheSequence);
        Opacity = 1.0;
    }
    
    /// <summary>
    /// The button's state drives the field here, the opposite direction from SetZoomAutoMainWindow.
    /// Switching fit on refits at once.
    /// </summary>
    private void btnZoomToFitMainWindow_Click(object sender, RoutedEventArgs e)
    {
        _zoomAutoMainWindow = btnZoomToFitMainWindow.IsChecked == true;
        ReloadZoomMainWindow();
    }

    /// <summary>
    /// Also reached by Ctrl+0 through the Zoom100 binding. The slider moves to
    /// ZoomRatioToSliderValue(1.0), which is 100, under _ignoreSliderEvent.
    /// </summary>
    private void btnZoom100PercMainWindow_Click(object sender, RoutedEventArgs e)
    {
        SetZoomAutoMainWindow(false);
        _zoomLevelMainWindow = 1.0;
        ReloadZoomMainWindow();
        _ignoreSliderEvent = true;
        ZoomSliderMainWindow.Value = ZoomRatioToSliderValue(_zoomLevelMainWindow);
        _ignoreSliderEvent = false;
    }

    private void Exit_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        Close();
    }

    /// <summary>
    /// Opens the product's purchase page in the default browser. UseShellExecute is needed for a
    /// URL to start that way.
    /// </summary>
    private void btnBuyNow_Click(object sender, RoutedEventArgs e)
    {
        const string websiteUrl = "https://vendor.example/prices/synodor?utm_source=dl&utm_medium=soft&utm_content=prices&utm_campaign=synodor";
        var p = new System.Diagnostics.Process { StartInfo = new System.Diagnostics.ProcessStartInfo(websiteUrl) { UseShellExecute = true } };
        p.Start();
    }

    /// <summary>
    /// The window placement and grid row height are saved before the dirty check, so they are
    /// stored even if closing is then cancelled.
    /// </summary>
    private void RibbonWindow_Closing(object sender, CancelEventArgs e)
    {
        UserSettings.WindowPlacement = WindowPlacementInfo.WindowPlacement.GetPlacement(new WindowInteropHelper(this).Handle);
        UserSettings.GridRowHeight = TheGridRow.Height.Value;
        UserSettings.SaveUserSettingsToDatabase();
        
        if (!TheDocument.IsDirty) return;

        var shouldSaveWindow = new ShouldISaveWindow("Save the changes before exiting?")
        {
            Owner = this,
        };
        var result = shouldSaveWindow.ShowDialog();
        const bool okPressed = true;
        // The dialog returning true means proceed. Its Save flag chooses between saving and
        // closing without saving. Any other result keeps the window open.
        if (result == okPressed)
        {
            if (shouldSaveWindow.Save) TheDocument.Save();
            // A Save whose Save As dialog was cancelled leaves the document dirty and the window open.
            e.Cancel = shouldSaveWindow.Save && TheDocument.IsDirty;
        }
        else
        {
            e.Cancel = true;
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
        }
    }

    /// <summary>
    /// Keeps the fit toggle and the field in step. Every manual zoom path calls it with false.
    /// </summary>
    private void SetZoomAutoMainWindow(bool setToAuto)
    {
        btnZoomToFitMainWindow.IsChecked = setToAuto;
        _zoomAutoMainWindow = setToAuto;
    }

    /// <summary>
    /// Safe to put any slider value here -- this function will correct invalid values.
    /// </summary>
    private static double ZoomSliderValueToZoomRatio(double fromSlider)
    {
        if (fromSlider < 10.0) fromSlider = 10.0;
        if (fromSlider > 200.0) fromSlider = 200.0;
        double zoom;
        // Slider 10 to 100 maps linearly to a ratio of 0.1 to 1.0, so 50 gives 0.5.
        if (fromSlider <= 100.0) zoom = fromSlider / 100.0;
        else
        {
            // Above 100, each slider unit adds 5%. A value of 150 gives a frac of 250 and a ratio
            // of 3.5, and 200 gives 6.0, the upper clamp.
            var frac = (fromSlider - 100.0) * 5;
            zoom = (100 + frac) / 100.0;
        }
        return zoom;
    }

    /// <summary>
    /// Safe to put garbage in here -- this function will correct invalid values.
    /// </summary>
    private static double ZoomRatioToSliderValue(double ratio)
    {
        // The clamps match the slider range of 10 to 200 and the zoom limits used in
        // ReloadZoomMainWindow.
        if (ratio < 0.1) ratio = 0.1;
        if (ratio > 6) ratio = 6;
        if (ratio <= 1)
        {
            // 0.1 --> 10.0
            // 1.0 --> 100.0
            return ratio * 100;
        }
        else
        {
            // This is the inverse of the upper branch of ZoomSliderValueToZoomRatio: a ratio of
            // 3.5 gives a frac of 0.5 and a slider value of 150.
            var frac = (ratio - 1.0) / 5.0;
            // 6.0 --> 200.0
            return (1.0 + frac) * 100;
        }
    }

    /// <summary>
    /// zoom recomputes and applies the ratio, and center re-centres the scroll position.
    /// ScrollChanged calls it with only one of the two to avoid a loop.
    /// </summary>
    public void ReloadZoomMainWindow(bool zoom = true, bool center = true)
    {
        if (zoom)
        {
            if (_zoomAutoMainWindow)
            {
                var labelRect = TheCanvas.GetLabelRectOnCanvas();

                double height = labelRect.Height;
                double width = labelRect.Width;

                var theWindowHeight = TheScrollViewer.ActualHeight;
                var theWindowWidth = TheScrollViewer.ActualWidth;

                // we'll fit the label (along the shorter view window dimension) with a 36-pixel margin at each end
                // so 72 is the amount to reduce the view height along the horz and vert directions.
                if (!MyMath.EqualsZero(theWindowHeight))
                {
                    // The two dimensions are only replaced once the viewer has a height. Before
                    // layout they stay equal to the label's, so the fit works out to a ratio of 1.
                    height = theWindowHeight - 72.0;
                    width = theWindowWidth - 72.0;
                }
                var verticalZoomNeeded = height / labelRect.Height;
                var horizontalZoomNeeded = width / labelRect.Width;
                // The smaller ratio makes the label fit on both axes. With a viewport of 872 by
                // 672 and a label of 400 by 300, both ratios are 2, giving 200%.
                _zoomLevelMainWindow = Math.Min(verticalZoomNeeded, horizontalZoomNeeded);
                // extreme zoom in of 6.0 and extreme zoom out of 0.1 for the TheCanvas.
                _zoomLevelMainWindow = Math.Max(_zoomLevelMainWindow, 0.1);
                _zoomLevelMainWindow = Math.Min(_zoomLevelMainWindow, 6.0);

                // synchronizing slider value with zoom value
                _ignoreSliderEvent = true;
                ZoomSliderMainWindow.Value = ZoomRatioToSliderValue(_zoomLevelMainWindow);
                _ignoreSliderEvent = false;
            }
            // A LayoutTransform, unlike a RenderTransform, changes the canvas's layout size. That
            // makes the scroll viewer's extent change and drives the re-centring path in
            // ScrollChanged.
            TheCanvas.LayoutTransform = new ScaleTransform(_zoomLevelMainWindow, _zoomLevelMainWindow);
            // The # format rounds to whole percents, so 0.987 shows as 99%. The 0.1 floor keeps
            // the text from being empty.
            btnZoom100PercMainWindow.Header = $"{_zoomLevelMainWindow * 100:#}%";
            // ScrollChanged reads this ratio to place the ruler.
            TheCanvas.ZoomRatio = _zoomLevelMainWindow;
        }

        if (center) CenterScreenSynoDor();
    }

    private void ZoomIn()
    {
        var theTicks = ZoomSliderMainWindow.Ticks;
        var sliderValue = ZoomSliderMainWindow.Value;
        // Takes the first tick above the current value in collection order, which is the next step
        // up when ticks are listed ascending. With ticks 50, 100 and 150 and a value of 120, it
        // picks 150. At or above the last tick, the value is unchanged.
        foreach (var t in theTicks)
        {
            if (t <= sliderValue) continue;
            sliderValue = t;
            break;
        }

        SetZoomAutoMainWindow(false);
        _zoomLevelMainWindow = ZoomSliderValueToZoomRatio(sliderValue);
        ReloadZoomMainWindow();
        // synchronizing slider value with zoom value
        _ignoreSliderEvent = true;
        // The slider is set after the zoom is applied, under the flag, so its ValueChanged handler
        // does not run a second zoom.
        ZoomSliderMainWindow.Value = sliderValue;
        _ignoreSliderEvent = false;
    }

    private void ZoomOut()
    {
        var theTicks = ZoomSliderMainWindow.Ticks;
        var sliderValue = ZoomSliderMainWindow.Value;
        // Scans from the end for the first tick below the current value. With ticks 50, 100 and
        // 150 and a value of 120, it picks 100.
        for (var i = theTicks.Count - 1; i >= 0; i--)
        {
            var t = theTicks[i];
            if (t >= sliderValue) continue;
            sliderValue = t;
            break;
        }

        SetZoomAutoMainWindow(false);
        _zoomLevelMainWindow = ZoomSliderValueToZoomRatio(sliderValue);
        ReloadZoomMainWindow();
        // synchronizing slider value with zoom value
        _ignoreSliderEvent = true;
        ZoomSliderMainWindow.Value = sliderValue;
        _ignoreSliderEvent = false;
    }

    /// <summary>
    /// The preview (tunnelling) event runs before the scroll viewer's own wheel handling. Marking
    /// it handled stops Ctrl+wheel from scrolling as well as zooming.
    /// </summary>
    private void TheScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
    {
        if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
        {
            if (e.Delta > 0)
            {
                ZoomIn();
            }
            else
            {
                ZoomOut();
            }

            e.Handled = true;
        }
    }

    /// <summary>
    /// The window handle exists at this point but the window is not yet shown, so the saved
    /// placement is applied before it first appears.
    /// </summary>
    private void RibbonWindow_SourceInitialized(object sender, EventArgs e)
    {
        WindowPlacementInfo.WindowPlacement.SetPlacement(new WindowInteropHelper(this).Handle, UserSettings.WindowPlacement);
        TheGridRow.Height = new GridLength(UserSettings.GridRowHeight);
    }

    /// <summary>
    /// The status text is updated first, then the canvas shows the first selected row's data. With
    /// no row selected, -1 is passed on.
    /// </summary>
    private void DataControl_OnCurrentOrderSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        UpdateStatusBarTextBlock();
        var selectedIndex = DataGridData.FirstSelectedRowNumber() ?? -1;
        if (selectedIndex < DataGridData.AllItems.Count) TheCanvas.UpdateDataItems(selectedIndex);
    }

    /// <summary>
    /// The print and export panels each keep their own quantity column choice, so both are reset
    /// together.
    /// </summary>
    public void ResetQuantityColumnSource()
    {
        PrintPreviewLeftSideControl.ResetQuantityColumnSource();
        ExportControl.ResetQuantityColumnSource();
    }
}
