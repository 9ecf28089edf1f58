/*
 * Tracks which canvas objects are selected and keeps the ribbon and status bar in step with that
 * selection. Selection is not stored here: each object carries its own Selected flag, and the
 * selection lists are rebuilt from the canvas children on every read. Each change flips those
 * flags, shows or hides the resizing adorners, and then calls SelectionChanged. That focuses the
 * canvas and restarts a 200 ms timer, so a burst of changes leads to a single DoButtons refresh,
 * queued at Background priority. Callers that need the ribbon current at once call DoButtons
 * themselves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;

namespace SynoDor
{
  internal class CanvasSelection
  {
    private readonly RibbonToggler _toggler;
    public EnabledButtonConditions ButtonConditions;
    private readonly MyCanvas _canvas;

    private readonly DispatcherTimer _togglingTimer = new DispatcherTimer();
    private bool _isNewlyInsertedObject;

    /// <summary>
    /// Builds a new list on every access, so repeated reads in one method each rescan the children.
    /// </summary>
    public List<ACanvasObject> SelectedCanvasObjects =>
        _canvas.Children.OfType<ACanvasObject>().Where(o => o.Selected).ToList();
    public List<ACanvasObject> AllCanvasObjects =>
        _canvas.Children.OfType<ACanvasObject>().ToList();

    public CanvasSelection(MyCanvas canvas)
    {
      _canvas = canvas;
      _toggler = new RibbonToggler(_canvas);
    }

    /// <summary>
    /// Only hooks the handler and sets the interval; the timer first runs when ReToggleButtons
    /// starts it. Each call adds another handler, so calling it twice without EndTimer would run
    /// DoButtons twice per tick.
    /// </summary>
    public void StartTimer()
    {
      _togglingTimer.Tick += TogglingTimerOnTick;
      _togglingTimer.Interval = new TimeSpan(0, 0, 0, 0, 200);
    }

    public void EndTimer()
    {
      _togglingTimer.Stop();
      _togglingTimer.Tick -= TogglingTimerOnTick;
    }

    private void TogglingTimerOnTick(object sender, EventArgs eventArgs)
    {
      // The timer is stopped so it fires once per restart rather than every 200 ms.
      _togglingTimer.Stop();
      Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new Action(DoButtons));
      return;
    }

    /// <summary>
    /// The conditions are computed first because both the enable/disable step and the context-tab
    /// choice take them as input. The newly-inserted flag is cleared last, so only the first
    /// refresh after an insert sees it.
    /// </summary>
    public void DoButtons()
    {
      ButtonConditions = _toggler.GetButtonConditions();
      _toggler.SetButtonToggles();
      _toggler.EnableDisableButtons(ButtonConditions);
      _toggler.ShowCorrectContextTab(ButtonConditions, _isNewlyInsertedObject);
      _canvas.UpdateStatusBarObjectInfo();
      _isNewlyInsertedObject = false;
    }

    private void ReToggleButtons()
    {
      // Stop then Start resets the countdown, so the refresh waits until 200 ms pass with no
      // further change.
      _togglingTimer.Stop();
      _togglingTimer.Start();
      _canvas.UpdateStatusBarObjectInfo();
    }

    private void SelectionChanged()
    {
      _canvas.Focus();
      ReToggleButtons();
    }

    internal void SelectSingleItem(ACanvasObject item, bool isNewlyInserted = false)
    {
      // Returns early when the item is already the only selected object, so no refresh is started.
      if ((SelectedCanvasObjects.Count == 1) && SelectedCanvasObjects.Contains(item)) return;

      SelectedCanvasObjects.ForEach(selItem =>
      {
        selItem.SetResizingAdornerVisibility(Visibility.Hidden);
        selItem.Selected = false;
      });

      // AddToSelection raises its own SelectionChanged; the later call only restarts the same
      // timer.
      AddToSelection(item);
      item.SetResizingAdornerVisibility(Visibility.Visible);

      _isNewlyInsertedObject = isNewlyInserted;

      ShowInfoAdorner(item, isNewlyInserted);

      SelectionChanged();
    }

    /// <summary>
    /// Only barcode objects get the info adorner. Their rectangle is converted from canvas units to
    /// scroll-viewer coordinates. For example, with the canvas origin at (10, 20) in the viewer, an
    /// item at (96, 48) sized 100 x 50 and a ZoomRatio of 2, the result is (202, 116, 200, 100).
    /// </summary>
    private void ShowInfoAdorner(ACanvasObject item, bool isNewlyInserted)
    {
      var barcodeObject = item as ABarcodeObject;
      if (barcodeObject != null)
      {
        AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(_canvas);
        if (adornerLayer == null) return;

        Point point = _canvas.TransformToAncestor(_canvas.TheAppWindow.TheScrollViewer).Transform(new Point(0, 0));
        
        var itemRectOnCanvas = new Rect(Canvas.GetLeft(item), Canvas.GetTop(item), item.Width, item.Height);
        var itemRectOnScroller = new Rect(point.X + itemRectOnCanvas.X*_canvas.ZoomRatio,
          point.Y + itemRectOnCanvas.Y*_canvas.ZoomRatio,
          itemRectOnCanvas.Width * _canvas.ZoomRatio, itemRectOnCanvas.Height*_canvas.ZoomRatio);

        // A new insert positions and fills the adorner. A later selection only refreshes its
        // contents, and only if it is already showing.
        if (isNewlyInserted)
        {
          _canvas.TheInfoAdorner.SetRect(itemRectOnScroller);
          _canvas.TheInfoAdorner.SetObjectInfo(barcodeObject);
        }
        else
        {
          if (_canvas.TheInfoAdorner.Visibility == Visibility.Visible)
            _canvas.TheInfoAdorner.SetObjectInfo(barcodeObject);
        }
      }
    }

    /// <summary>
    /// Returns the matching objects in the order of the given guids; the first object with a guid
    /// wins. A repeated guid yields the same object twice, and any guid with no match throws before
    /// anything is returned.
    /// </summary>
    public List<ACanvasObject> GetObjectsByGuid(List<string> guids)
    {
      var l = new List<ACanvasObject>(guids.Count);
      List<ACanvasObject> all = _canvas.Children.OfType<ACanvasObject>().ToList();
      foreach (string guid in guids)
      {
        bool bFound = false;
        foreach (ACanvasObject o in all)
        {
          if (o.Guid == guid)
          {
            l.Add(o);
            bFound = true;
            break;
          }
        }
        if (bFound == false) throw new Exception("guid not found");
      }
      return l;
    }

    public void SelectItems(List<ACanvasObject> items)
    {
      // SequenceEqual is order-sensitive, so the same objects in a different order still pass and
      // are reselected. This path sets no newly-inserted flag and does not touch the info adorner.
      if (SelectedCanvasObjects.SequenceEqual(items)) return;

      SelectedCanvasObjects.ForEach(selectedItem =>
      {
        selectedItem.SetResizingAdornerVisibility(Visibility.Hidden);
        selectedItem.Selected = false;
      });

      items.ForEach(itemToSelect =>
      {
        itemToSelect.Selected = true;
        itemToSelect.SetResizingAdornerVisibility(Visibility.Visible);
      });

      SelectionChanged();
    }

    internal void AddToSelection(ACanvasObject item)
    {
      if (item.Selected) return;
      item.Selected = true;
      item.SetResizingAdornerVisibility(Visibility.Visible);
      SelectionChanged();
    }

    internal void RemoveFromSelection(ACanvasObject item)
    {
      if (!item.Selected) return;
      item.Selected = false;
      item.SetResizingAdornerVisibility(Visibility.Hidden);
      SelectionChanged();
    }

    internal void ClearSelection()
    {
      // With nothing selected it returns without calling SelectionChanged, so the canvas is not
      // focused and no refresh is queued.
      if (!SelectedCanvasObjects.Any()) return;

      SelectedCanvasObjects.ForEach(item =>
      {
        item.SetResizingAdornerVisibility(Visibility.Hidden);
        item.Selected = false;
      });

      SelectionChanged();
    }

    internal void SelectAll()
    {
      // SelectionChanged runs even when the canvas holds no objects.
      AllCanvasObjects.ForEach(item =>
      {
        item.Selected = true;
        item.SetResizingAdornerVisibility(Visibility.Visible);
      });
      SelectionChanged();
    }
  }
}
