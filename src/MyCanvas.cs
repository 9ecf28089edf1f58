/*
 * Acts as the label design surface. It hosts a background label centred within a two-inch margin,
 * the placed canvas objects and a grid drawn beneath them. New objects go through undo commands
 * that call back into NewInsertObjectWithAdorners, and removals through RemoveObjectWithAdorners;
 * both hand selection to a lazily created CanvasSelection. Mouse input clears the selection and
 * starts a rubber band, arrow keys run the MoveObjects command, and dropping a data column inserts
 * a text object bound to it. The ruler and info adorners exist only after Loaded.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Linq;
using System.IO;
using System.ComponentModel;

namespace SynoDor
{
  internal class MyCanvas : Canvas
  {
    /// <summary>
    /// Defaults to 0. Only writes through the ZoomRatio wrapper redraw the ruler; bindings or
    /// direct SetValue calls skip that step.
    /// </summary>
    public static readonly DependencyProperty ZoomRatioProperty =
        DependencyProperty.Register("ZoomRatio", typeof(double), typeof(MyCanvas), new PropertyMetadata(0.0));

    private TheMainWindow _theMainWindow;
    private CanvasSelection _canvasSelection;

    private Point? _rubberbandSelectionStartPoint;
    private GridLines _gridLines;

    /// <summary>
    /// _theMainWindow is filled only by the first read of this property. Members that use the field
    /// directly depend on OnLoaded or an earlier read having done so.
    /// </summary>
    public TheMainWindow TheAppWindow => _theMainWindow ?? (_theMainWindow = Application.Current.MainWindow as TheMainWindow);
    public CanvasSelection TheCanvasSelection => _canvasSelection ?? (_canvasSelection = new CanvasSelection(this));
    public LabelLayout SelectedLabel { get; private set; }
    public RulerAdorner RulerAdorner { get; private set; }
    public InfoAdorner TheInfoAdorner { get; private set; }

    public MyCanvas()
    {
      MyDebug.DebugLog("MyCanvas ctor");
      // Focusable so that Focus() takes keyboard focus for the arrow keys and the command
      // gestures; no focus rectangle is drawn around the whole canvas.
      Focusable = true;
      FocusVisualStyle = null;
      Loaded += OnLoaded;
      DragEnter += OnDragOver;
      DragOver += OnDragOver;
      Drop += OnDrop;
    }


    private void OnDrop(object sender, DragEventArgs e)
    {
      // Only drops of a dragged column are acted on.
      if (!e.Data.GetDataPresent(typeof(DraggedColumnInfo))) return; // This is the only transfer we're handling here. 

      object o = e.Data.GetData(typeof(DraggedColumnInfo));
      if (o == null) return;

      var dci = (DraggedColumnInfo)o; // column info

      // verify that it is on the label. 
      var labelRect = new Rect(0, 0, ActualWidth, ActualHeight);
      Point pos = e.GetPosition(this);
      // The bounds tested are the whole canvas, margins included. The drop point becomes the
      // top-left of the new text object.
      if (labelRect.Contains(pos) == false) return;

      // NewInsert runs the insert undo, which leaves the new object as the sole selection, so
      // index 0 below is that object.
      NewInsert(CanvasObjectType.Text, null, pos, null);

      IDataCapable dataCapableItem = null;
      if (TheCanvasSelection.SelectedCanvasObjects.Count > 0)
        dataCapableItem = TheCanvasSelection.SelectedCanvasObjects[0] as IDataCapable;

      if (dataCapableItem == null) return;

      // Through the command, so the binding is its own undo step after the insert.
      TheMainWindow.SetControlSource.Execute(dci.ColumnNameWithBrackets, this);
      // SelectSingleItem returns at once if the object is still the sole selection. DoButtons
      // refreshes the ribbon now rather than after the timer.
      TheCanvasSelection.SelectSingleItem(dataCapableItem as ACanvasObject);
      TheCanvasSelection.DoButtons();
    }

    /// <summary>
    /// Only a dragged data column can be dropped; it is copied as a binding.
    /// </summary>
    private void OnDragOver(object sender, DragEventArgs e)
    {
      // Serves both DragEnter and DragOver, so the cursor reflects the same rule throughout the
      // drag.
      e.Effects = e.Data.GetDataPresent(typeof(DraggedColumnInfo)) ? DragDropEffects.Copy : DragDropEffects.None;
      e.Handled = true;
    }


    private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
    {
      MyDebug.DebugLog("MyCanvas OnLoaded");
      if(DesignerProperties.GetIsInDesignMode(this)) return;
      // Read through TheAppWindow, which fills _theMainWindow on first use.
      TheAppWindow.ReloadZoomMainWindow(true, true);
      UpdateStatusBarLabelInfo();
      // setup the adorners. 
      AdornerLayer adornerLayer = TheAppWindow.commonAdorner.AdornerLayer;
      // Until this point RulerAdorner and TheInfoAdorner are null, which is why the ZoomRatio
      // setter uses a null check.
      RulerAdorner = new RulerAdorner(TheAppWindow.TheScrollViewer, this);
      adornerLayer.Add(RulerAdorner);

      TheInfoAdorner = new InfoAdorner(TheAppWindow);
      adornerLayer.Add(TheInfoAdorner);
      MyDebug.DebugLog("MyCanvas OnLoaded Complete");
    }

    public void SetNewBackgroundLabel(LabelLayout label)
    {
      SelectedLabel = label;

      // The canvas is the label plus two inches on every side. A 4 x 2 inch label gives a canvas
      // of InchesToDiu(8) by InchesToDiu(6).
      Width = MyMath.InchesToDiu(2.0 + label.LabelWidth + 2.0); // 2 inch margins
      Height = MyMath.InchesToDiu(2.0 + label.LabelHeight + 2.0); // 2 inch margins

      var backgroundLabel = new BackgroundLabel(label);
      if (Children.OfType<BackgroundLabel>().Any())
      {
        // Replacement assumes the existing background label is Children[0]. The first label is
        // appended, and so it sits first only when added before any object.
        Children.RemoveAt(0);
        Children.Insert(0, backgroundLabel);
      }
      else
      {
        Children.Add(backgroundLabel);
      }

      // put the label in the middle of the canvas.
      double leftPos = (Width - label.LabelWidth*MyMath.InchesToDiu(1))/2.0;
      double topPos = (Height - label.LabelHeight*MyMath.InchesToDiu(1))/2.0;
      SetLeft(backgroundLabel, leftPos);
      SetTop(backgroundLabel, topPos);
      // The grid is rebuilt because GridLines keeps the size it was created with.
      _gridLines = new GridLines(new Size(Width, Height));
      // Before Loaded, OnLoaded performs the zoom reload and status update itself.
      if (IsLoaded)
      {
        _theMainWindow.ReloadZoomMainWindow(true, true);
        UpdateStatusBarLabelInfo();
      }
    }

    private void UpdateStatusBarLabelInfo()
    {
      if (DesignerProperties.GetIsInDesignMode(this)) return;
      TheAppWindow.statusBarTextLabel.Text = SelectedLabel.Mfg + " " + SelectedLabel.Name + " (" +
        SelectedLabel.LabelsPerPage.ToString() + " per sheet)";
      TheAppWindow.statusBarTextPaper.Text = "Paper: " + SelectedLabel.PaperName;
    }

    public void UpdateStatusBarObjectInfo()
    {
      // The count is read once. Index 0 below rebuilds the list, which holds the same single
      // object.
      int cnt = TheCanvasSelection.SelectedCanvasObjects.Count;

      if (cnt == 0)
      {
        TheAppWindow.statusBarTextObject.Text = "";
      }
      else if (cnt == 1)
      {
        ACanvasObject co = TheCanvasSelection.SelectedCanvasObjects[0];

        // Sizes are shown in inches to three decimals: an object InchesToDiu(1.5) wide and
        // InchesToDiu(0.75) tall reads "Object Size: 1.5 x 0.75"".
        TheAppWindow.statusBarTextObject.Text = "Object Size: " +
                  Math.Round(MyMath.DiuToInches(co.Width), 3).ToString() + " x " +
                  Math.Round(MyMath.DiuToInches(co.Height), 3).ToString() + "\"";
      }
      else
      {
        TheAppWindow.statusBarTextObject.Text = cnt.ToString() + " objects selected";
      }
    }

    public Rect GetLabelRectOnCanvas()
    {
      // Requires a background label; with none, indexing [0] throws.
      var backgroundLabel = Children.OfType<BackgroundLabel>().ToArray()[0];
      return new Rect(GetLeft(backgroundLabel), GetTop(backgroundLabel),
        backgroundLabel.Width, backgroundLabel.Height);
    }

    public double ZoomRatio
    {
      get { return (double)GetValue(ZoomRatioProperty); }
      set
      {
        SetValue(ZoomRatioProperty, value);
        RulerAdorner?.RedrawWithNewZoomLevel();
      }
    }

    protected override void OnRender(DrawingContext dc)
    {
      // The grid is drawn after the base pass, over the Background brush, and children still
      // render above it.
      base.OnRender(dc);
      _gridLines?.Draw(dc);
    }

    /// <summary>
    /// Returned lazily, so each enumeration sees the current children.
    /// </summary>
    public IEnumerable<ACanvasObject> GetAllCanvasObjects()
    {
      return Children.OfType<ACanvasObject>();
    }

    public void NewInsert(CanvasObjectType canvasObjectType, Symbology? symbology = null, Point? suggestedPoint = null, Size? suggestedSize = null)
    {
      string picturePath = null;
      if (canvasObjectType == CanvasObjectType.Picture)
      {
        PictureObject po = GetPicObject();
        if (po == null) return; // dialog cancelled
        picturePath = po.TempFilePath;

        // shrink pictures larger than the label to 80% of the label size.
        double scale = 1.0;
        // Label inches are multiplied by 96 here. For a 4 x 2 inch label (384 x 192) and an 800 x
        // 400 image, both scales are 0.384, so the picture enters at 307.2 x 153.6. An image
        // within the label keeps scale 1.
        double labelWidthDiu = SelectedLabel.LabelWidth * 96.0;
        double labelHeightDiu = SelectedLabel.LabelHeight * 96.0;
        if (po.Image.Width > labelWidthDiu || po.Image.Height > labelHeightDiu)
        {
          double scaleX = labelWidthDiu * 0.8 / po.Image.Width;
          double scaleY = labelHeightDiu * 0.8 / po.Image.Height;
          scale = Math.Min(scaleX, scaleY);
        }
        // For pictures this replaces any size the caller suggested.
        suggestedSize = new Size(scale * po.Image.Width, scale * po.Image.Height);
      }
      var creationInfo = new CanvasObjectCreationInfo { objectType = canvasObjectType, symbology = symbology, topLeft=suggestedPoint, size = suggestedSize, PicturePath = picturePath};
      var undo = new InsertUndoNew(this, new[]{creationInfo});
      // The command is pushed before Do runs. Do is what actually creates the object.
      _theMainWindow.PushUndoCommand(undo);
      undo.Do();
    }

    public string NewInsertObjectWithAdorners(CanvasObjectCreationInfo creationInfo, bool isZIndexDefined = false, bool showResizingAdorner = true)
    {
      ACanvasObject canvasObject;
      switch (creationInfo.objectType)
      {
        case CanvasObjectType.Barcode:
          // Barcodes need a symbology; a null one throws here.
          canvasObject = Factory.CreateBarcodeObject(creationInfo.symbology.Value); break;
        case CanvasObjectType.Picture:
          canvasObject = Factory.CreateACanvasObject(creationInfo.objectType, creationInfo.PicturePath); break;
        default:
          canvasObject = Factory.CreateACanvasObject(creationInfo.objectType, null); break;
      }

      Size insertObjectSize = creationInfo.size ?? canvasObject.DefaultSize;

      canvasObject.Width = insertObjectSize.Width;
      canvasObject.Height = insertObjectSize.Height;
      // With no suggested point the object is centred on the canvas. A 200 x 100 object on a 768 x
      // 576 canvas goes to (284, 238).
      Point newTopLeft = creationInfo.topLeft ?? new Point((Width - insertObjectSize.Width) / 2.0, (Height - insertObjectSize.Height) / 2.0);
      SetLeft(canvasObject, newTopLeft.X);
      SetTop(canvasObject, newTopLeft.Y);
      // The z-index is set before Add, so the maximum is taken over the existing objects only.
      if (!isZIndexDefined)
        SetZIndexBringToFront(canvasObject);
      Children.Add(canvasObject);
      canvasObject.AddAdorners(showResizingAdorner);
      TheCanvasSelection.SelectSingleItem(canvasObject, isNewlyInserted: true);
      TheCanvasSelection.DoButtons();
      // The Guid is the key that RemoveObjectWithAdorners and CanvasSelection.GetObjectsByGuid
      // look objects up by.
      return canvasObject.Guid;
    }

    public void RemoveObjectWithAdorners(string guid)
    {
      ACanvasObject toRemove = Children.OfType<ACanvasObject>().FirstOrDefault(co => co.Guid == guid);
      if (toRemove != null)
      {
        toRemove.RemoveAdorners();
        Children.Remove(toRemove);
      }

      // The selection is cleared and the ribbon refreshed even when no object matched the guid.
      TheCanvasSelection.ClearSelection();
      TheCanvasSelection.DoButtons();
    }

    private PictureObject GetPicObject()
    {
      var openFileDialog = new Microsoft.Win32.OpenFileDialog();
      openFileDialog.Filter = "All Pictures (.*)|*.*";
      if (openFileDialog.ShowDialog() == true)
      {
        // The picture is copied under a random name into the document's temp folder, and the
        // object is built from that copy.
        var tempPath = Path.Combine(_theMainWindow.TheDocument.TempFileFolder, Path.GetRandomFileName());
        File.Copy(openFileDialog.FileName, tempPath);
        if (!string.IsNullOrEmpty(tempPath))
        {
          PictureObject po;
          try
          {
            po = new PictureObject(tempPath);
          }
          catch (System.Exception)
          {
            // An unreadable picture inserts nothing; its temp copy is removed and the user told.
            File.Delete(tempPath);
            MessageBox.Show(TheAppWindow, "This file could not be loaded as a picture.");
            return null;
          }
          return po;
        }
      }
      return null;
    }

    /// <summary>
    /// Unlike NewInsertObjectWithAdorners, this neither selects the object nor sets its size. A
    /// null leftTop keeps whatever Canvas position it already has.
    /// </summary>
    public void InsertObjectWithAdorners(ACanvasObject canvasObject, Point? leftTop = null, bool isZIndexDefined = false, bool showResizingAdorner = true)
    {
      if (leftTop != null)
      {
        SetLeft(canvasObject, leftTop.Value.X);
        SetTop(canvasObject, leftTop.Value.Y);
      }
      if (!isZIndexDefined)
        SetZIndexBringToFront(canvasObject);

      Children.Add(canvasObject);
      canvasObject.AddAdorners(showResizingAdorner);
    }

    private void SetZIndexBringToFront(ACanvasObject canvasObject)
    {
      // On an empty canvas the new object keeps the default z-index. Otherwise z-indexes 0, 3 and
      // 5 give 6.
      if (!GetAllCanvasObjects().Any()) return;
      var maxzindex = GetAllCanvasObjects().Select(o=>GetZIndex(o)).Max();
      SetZIndex(canvasObject, maxzindex+1);
    }

    public void UpdateDataItems(int rowNumber)
    {
      foreach (var idc in GetAllCanvasObjects().OfType<IDataCapable>())
      {
        // Each data-capable object refreshes its content from the given row.
        idc.ParseData(rowNumber);
      }
    }

    protected override void OnMouseDown(MouseButtonEventArgs e)
    {
      // Focus lets the arrow keys reach OnKeyDown. Any button clears the selection, but only the
      // left button records a rubber-band start.
      Focus();
      base.OnMouseDown(e);
      if (e.LeftButton == MouseButtonState.Pressed)
        _rubberbandSelectionStartPoint = e.GetPosition(this);
      TheCanvasSelection.ClearSelection();
      TheCanvasSelection.DoButtons();
      e.Handled = true;
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      if (e.LeftButton == MouseButtonState.Pressed)
      {
        // A rubber-band adorner is added only while the left button is held and a start point
        // exists. Moving with the button up discards the start point.
        if (_rubberbandSelectionStartPoint.HasValue)
          ShowRubberbandAdorner();
      }
      else
        _rubberbandSelectionStartPoint = null;
      e.Handled = true;
    }

    protected override void OnMouseUp(MouseButtonEventArgs e)
    {
      // Releasing capture here leads to OnLostMouseCapture if the canvas held it, which clears the
      // rubber-band start.
      ReleaseMouseCapture();
    }

    protected override void OnLostMouseCapture(MouseEventArgs e)
    {
      _rubberbandSelectionStartPoint = null;
      base.OnLostMouseCapture(e);
    }

    private void ShowRubberbandAdorner()
    {
      AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(this);
      if (adornerLayer == null) return;
      adornerLayer.Add(new RubberbandAdorner(this, _rubberbandSelectionStartPoint));
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
      // The move is 1 canvas unit, or 4 with either Shift key held. Moves go through the
      // MoveObjects command, and keys other than the arrows pass through unhandled.
      double step = 1;
      if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
        step = 4;

      switch (e.Key)
      {
        case Key.Left:
          {
            TheMainWindow.MoveObjects.Execute(new Point(-step, 0), null);
            e.Handled = true;
            break;
          }
        case Key.Right:
          {
            TheMainWindow.MoveObjects.Execute(new Point(step, 0), null);
            e.Handled = true;
            break;
          }
        case Key.Up:
          {
            TheMainWindow.MoveObjects.Execute(new Point(0, -step), null);
            e.Handled = true;
            break;
          }
        case Key.Down:
          {
            TheMainWindow.MoveObjects.Execute(new Point(0, step), null);
            e.Handled = true;
            break;
          }
      }
      base.OnKeyDown(e);
    }
  }
}
