using ZXing;
using ZXing.Common;
using ZXing.Datamatrix;
using ZXing.Datamatrix.Encoder;

namespace SynoDor.DataMatrix;

/// <summary>
/// Data Matrix (ECC 200), encoded by ZXing in the chosen symbol size. Data that does not fit the
/// chosen size makes the barcode invalid; the size is never grown.
/// </summary>
internal class DataMatrix : ATwoDSymbologyBase
{
    /// <summary>
    /// Every size in the order of DataMatrixSize; Values is the size combo's list.
    /// </summary>
    public static OrderedDictionary<DataMatrixSize, SymbolDesc> TheSymbolDesc { get; } = BuildSymbolDescs(
        new SymbolDesc(DataMatrixSize.Size10x10, 10, 10),
        new SymbolDesc(DataMatrixSize.Size12x12, 12, 12),
        new SymbolDesc(DataMatrixSize.Size14x14, 14, 14),
        new SymbolDesc(DataMatrixSize.Size16x16, 16, 16),
        new SymbolDesc(DataMatrixSize.Size18x18, 18, 18),
        new SymbolDesc(DataMatrixSize.Size20x20, 20, 20),
        new SymbolDesc(DataMatrixSize.Size22x22, 22, 22),
        new SymbolDesc(DataMatrixSize.Size24x24, 24, 24),
        new SymbolDesc(DataMatrixSize.Size26x26, 26, 26),
        new SymbolDesc(DataMatrixSize.Size32x32, 32, 32),
        new SymbolDesc(DataMatrixSize.Size36x36, 36, 36),
        new SymbolDesc(DataMatrixSize.Size40x40, 40, 40),
        new SymbolDesc(DataMatrixSize.Size44x44, 44, 44),
        new SymbolDesc(DataMatrixSize.Size48x48, 48, 48),
        new SymbolDesc(DataMatrixSize.Size52x52, 52, 52),
        new SymbolDesc(DataMatrixSize.Size64x64, 64, 64),
        new SymbolDesc(DataMatrixSize.Size72x72, 72, 72),
        new SymbolDesc(DataMatrixSize.Size80x80, 80, 80),
        new SymbolDesc(DataMatrixSize.Size88x88, 88, 88),
        new SymbolDesc(DataMatrixSize.Size96x96, 96, 96),
        new SymbolDesc(DataMatrixSize.Size104x104, 104, 104),
        new SymbolDesc(DataMatrixSize.Size120x120, 120, 120),
        new SymbolDesc(DataMatrixSize.Size132x132, 132, 132),
        new SymbolDesc(DataMatrixSize.Size144x144, 144, 144),
        new SymbolDesc(DataMatrixSize.Size8x18, 8, 18),
        new SymbolDesc(DataMatrixSize.Size8x32, 8, 32),
        new SymbolDesc(DataMatrixSize.Size12x26, 12, 26),
        new SymbolDesc(DataMatrixSize.Size12x36, 12, 36),
        new SymbolDesc(DataMatrixSize.Size16x36, 16, 36),
        new SymbolDesc(DataMatrixSize.Size16x48, 16, 48));

    private static OrderedDictionary<DataMatrixSize, SymbolDesc> BuildSymbolDescs(params SymbolDesc[] descs)
    {
        var ret = new OrderedDictionary<DataMatrixSize, SymbolDesc>();
        foreach (var desc in descs) ret.Add(desc.Size, desc);
        return ret;
    }

    /// <summary>
    /// The instance held in TheSymbolDesc, so the size combo can select it by value.
    /// </summary>
    public static SymbolDesc FindSymbolDesc(DataMatrixSize size) => TheSymbolDesc[size];

    /// <summary>
    /// 14 x 14, the smallest square size that holds the default data.
    /// </summary>
    private DataMatrixSize _dataMatrixVersion = DataMatrixSize.Size14x14;

    public override SymbologyInfo SymbologyInfo => new(new List<string>
    {
        "Data Matrix",
        "Valid Characters:|ASCII 0-255",
        "Error Correction:|ECC 200",
        "Size:|10 x 10 to 144 x 144, or rectangular 8 x 18 to 16 x 48",
        "The data must fit the chosen size.",
    });

    /// <summary>
    /// The symbol size (rows x columns).
    /// </summary>
    public DataMatrixSize DataMatrixVersion
    {
        get => _dataMatrixVersion;
        set
        {
            _dataMatrixVersion = value;
            RedrawBarcodeObject();
        }
    }

    public DataMatrix(ABarcodeObject bc) : base(bc) { }

    DataMatrix(DataMatrix copyFrom, ABarcodeObject bc) : base(copyFrom, bc)
    {
        _dataMatrixVersion = copyFrom._dataMatrixVersion;
    }

    /// <summary>
    /// Runs before the owner is set, so the field is written, not the redrawing setter.
    /// </summary>
    public DataMatrix(DbSerializeItemProperties info) : base(info)
    {
        _dataMatrixVersion = info.GetEnum(nameof(DataMatrixVersion), _dataMatrixVersion);
    }

    public override ASymbologyBase DeepCopy(ABarcodeObject bc) => new DataMatrix(this, bc);

    public override void DbSerialize(DbSerializeItemProperties info)
    {
        base.DbSerialize(info);
        info.AddValue(nameof(DataMatrixVersion), DataMatrixVersion);
    }

    public override bool CheckValid() => Encode() != null;

    protected override string BuildPattern()
    {
        var symbol = Encode();
        return PatternFromModules(symbol.Width, symbol.Height, (x, y) => symbol[x, y]);
    }

    /// <summary>
    /// The symbol's modules (Width = columns, Height = rows; with width and height 0 ZXing neither
    /// scales nor adds a quiet zone), or null when there is no data, a code it cannot hold, or data
    /// that does not fit the size. Codes 128-255 go through the encoder's upper shift.
    /// </summary>
    private BitMatrix Encode()
    {
        var text = DataAsBytes();
        if (text == null) return null;
        var desc = FindSymbolDesc(_dataMatrixVersion);
        var size = new Dimension(desc.Columns, desc.Rows);
        var hints = new Dictionary<EncodeHintType, object>
        {
            { EncodeHintType.DATA_MATRIX_SHAPE, desc.Rows == desc.Columns ? SymbolShapeHint.FORCE_SQUARE : SymbolShapeHint.FORCE_RECTANGLE },
            { EncodeHintType.MIN_SIZE, size },
            { EncodeHintType.MAX_SIZE, size },
        };
        try
        {
            return new DataMatrixWriter().encode(text, BarcodeFormat.DATA_MATRIX, 0, 0, hints);
        }
        catch (ArgumentException)
        {
            // No symbol of this size holds the data.
            return null;
        }
    }
}
