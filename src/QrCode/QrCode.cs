using ZXing;
using ZxingErrorCorrectionLevel = ZXing.QrCode.Internal.ErrorCorrectionLevel;
using ZxingQrEncoder = ZXing.QrCode.Internal.Encoder;

namespace SynoDor.QrCode;

/// <summary>
/// QR Code, encoded by ZXing at the chosen error correction level and version. Data that does
/// not fit the chosen version makes the barcode invalid; the version is never grown.
/// </summary>
internal class QrCode : ATwoDSymbologyBase
{
    /// <summary>
    /// ZXing's levels by ErrorCorrectionLevel - 1.
    /// </summary>
    private static readonly ZxingErrorCorrectionLevel[] ZxingLevels =
        { ZxingErrorCorrectionLevel.L, ZxingErrorCorrectionLevel.M, ZxingErrorCorrectionLevel.Q, ZxingErrorCorrectionLevel.H };

    /// <summary>
    /// M, and version 1, the smallest that holds the default data.
    /// </summary>
    private int _errorCorrectionLevel = 2;
    private int _qrCodeVersion = 1;

    public override SymbologyInfo SymbologyInfo => new(new List<string>
    {
        "QR Code",
        "Valid Characters:|ASCII 0-255",
        "Error Correction:|L (7%), M (15%), Q (25%) or H (30%)",
        "Size:|Version 1 (21 x 21) to 40 (177 x 177)",
        "The data must fit the chosen version at the chosen error correction level.",
    });

    /// <summary>
    /// 1 = L, 2 = M, 3 = Q, 4 = H.
    /// </summary>
    public int ErrorCorrectionLevel
    {
        get => _errorCorrectionLevel;
        set
        {
            _errorCorrectionLevel = value;
            RedrawBarcodeObject();
        }
    }

    /// <summary>
    /// 1-40; the symbol has QrSymbolInfo.ModuleSizeForVersion(version) modules per side.
    /// </summary>
    public int QrCodeVersion
    {
        get => _qrCodeVersion;
        set
        {
            _qrCodeVersion = value;
            RedrawBarcodeObject();
        }
    }

    public QrCode(ABarcodeObject bc) : base(bc) { }

    QrCode(QrCode copyFrom, ABarcodeObject bc) : base(copyFrom, bc)
    {
        _errorCorrectionLevel = copyFrom._errorCorrectionLevel;
        _qrCodeVersion = copyFrom._qrCodeVersion;
    }

    /// <summary>
    /// Runs before the owner is set, so the fields are written, not the redrawing setters.
    /// </summary>
    public QrCode(DbSerializeItemProperties info) : base(info)
    {
        _errorCorrectionLevel = info.GetInt32(nameof(ErrorCorrectionLevel), _errorCorrectionLevel);
        _qrCodeVersion = info.GetInt32(nameof(QrCodeVersion), _qrCodeVersion);
    }

    public override ASymbologyBase DeepCopy(ABarcodeObject bc) => new QrCode(this, bc);

    public override void DbSerialize(DbSerializeItemProperties info)
    {
        base.DbSerialize(info);
        info.AddValue(nameof(ErrorCorrectionLevel), ErrorCorrectionLevel);
        info.AddValue(nameof(QrCodeVersion), QrCodeVersion);
    }

    public override bool CheckValid() => Encode() != null;

    protected override string BuildPattern()
    {
        var matrix = Encode();
        return PatternFromModules(matrix.Width, matrix.Height, (x, y) => matrix[x, y] == 1);
    }

    /// <summary>
    /// The symbol's modules without quiet zone, or null when there is no data, a code it cannot
    /// hold, or data that does not fit the version. Byte values go in byte mode as ISO-8859-1.
    /// </summary>
    private ZXing.QrCode.Internal.ByteMatrix Encode()
    {
        var text = DataAsBytes();
        if (text == null) return null;
        var hints = new Dictionary<EncodeHintType, object>
        {
            { EncodeHintType.QR_VERSION, _qrCodeVersion },
            { EncodeHintType.CHARACTER_SET, "ISO-8859-1" },
        };
        try
        {
            return ZxingQrEncoder.encode(text, ZxingLevels[_errorCorrectionLevel - 1], hints).Matrix;
        }
        catch (WriterException)
        {
            return null;
        }
    }
}
