/*
 * Holds the content and settings of one print run. The constructor serializes the canvas objects
 * to a temporary file stream and derives the page count from the starting position, the row
 * selection and the layout. CanvasObjects stays null until ReloadCanvasObjectsFromStream loads the
 * objects back, so SaveOriginalSizes must run after a reload. The printer name, location, copies
 * and input bin are set after construction.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows;

namespace SynoDor
{
  /// <summary>
  /// Pairs a table row number with a print quantity, stored as given.
  /// </summary>
  struct RowNumberWithPrintQuantity {
    public RowNumberWithPrintQuantity(int rowNumber, int printQuantity) {
      RowNumber = rowNumber;
      PrintQuantity = printQuantity;
    }
    public int RowNumber { get; set; }
    public int PrintQuantity { get; set; }
    
  }
  class PrintJobInfo
  {
    private readonly FileStream _canvasObjectsAsStream;
    private List<ACanvasObject> _canvasObjects;

    private readonly string _tempFolder;

    public PrintJobInfo(IEnumerable<ACanvasObject> canvasObjects, string tempFolder, LabelLayout layout, Rect labelRectInDesignCanvas,
      bool tableHasData, IEnumerable<RowNumberWithPrintQuantity> customRowIndexes, PrintDirection printDirection,
      int startingLabelPosition, int quantityEachLabel, string quantityColumn)
    {
      PrinterName = "";
      PrinterLocation = "";
      PrintCopiesCount = 1;
      // The objects are kept only as this stream; _canvasObjects stays unset until
      // ReloadCanvasObjectsFromStream reads it.
      _canvasObjectsAsStream = Serializer.SaveToTempFileStream(canvasObjects, true);
      _tempFolder = tempFolder;
      LabelLayout = new LabelLayout(layout);
      LabelRectInDesignCanvas = labelRectInDesignCanvas;
      TableHasData = tableHasData;
      // A null selection becomes an empty list, so the count below is zero instead of failing.
      CustomRowIndexes = customRowIndexes == null ? new List<RowNumberWithPrintQuantity>() :
        new List<RowNumberWithPrintQuantity>(customRowIndexes);
      PrintDirection = printDirection;
      StartingLabelPosition = startingLabelPosition;
      QtyEachLabel = quantityEachLabel;
      QuantityColumn = quantityColumn;
      // Positions before the starting label count as used. Example: starting position 3, 10
      // selected rows and 8 labels per page give 13 labels, and 13 / 8 = 1 with remainder 5, so 2
      // pages. LabelsPerPage must not be zero.
      var totalLabels = startingLabelPosition;
      if (tableHasData) totalLabels += CustomRowIndexes.Count;
      else totalLabels += quantityEachLabel;
      var pages = totalLabels / LabelLayout.LabelsPerPage;
      if (totalLabels % LabelLayout.LabelsPerPage != 0) pages++;
      TotalPagesInDocument = pages;
    }

    public string PrinterName { get; set; }
    public string PrinterLocation { get; set; }
    public int PrintCopiesCount { get; set; }
    public InputBinInfo InputBin { get; set; }
    public bool TableHasData { get; private set; }
    public PrintDirection PrintDirection { get; private set; }
    public int StartingLabelPosition { get; private set; }
    public int TotalPagesInDocument { get; private set; }
    public LabelLayout LabelLayout { get; }
    public Rect LabelRectInDesignCanvas { get; private set; }

    public IEnumerable<ACanvasObject> CanvasObjects => _canvasObjects;
    public List<RowNumberWithPrintQuantity> CustomRowIndexes { get; }
    public List<Size> OriginalSizes { get; private set; }
    public int QtyEachLabel { get; set; }
    public string QuantityColumn { get; private set; }
    public void ReloadCanvasObjectsFromStream()
    {
      _canvasObjects = Serializer.LoadFromTempFileStream(_canvasObjectsAsStream, _tempFolder);
    }

    public void SaveOriginalSizes()
    {
      // Replaces any earlier list with one width and height per object, in enumeration order.
      OriginalSizes = new List<Size>();
      foreach (var ca in CanvasObjects) OriginalSizes.Add(new Size(ca.Width, ca.Height));
    }
  }
}
