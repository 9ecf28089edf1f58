// SKELETON: compiling placeholder, to be replaced by the real implementation.
namespace SynoDor.QrCode;

internal class QrCode : ATwoDSymbologyBase
{
    public int ErrorCorrectionLevel { get; set; }
    public int QrCodeVersion { get; set; }
    public QrCode(ABarcodeObject bc) : base(bc) { }
    QrCode(QrCode copyFrom, ABarcodeObject bc) : base(copyFrom, bc) { }
    public QrCode(SynoDor.Serialization.DbSerializeItemProperties info) : base(info) { }
    public override ASymbologyBase DeepCopy(ABarcodeObject bc) => new QrCode(this, bc);
    public override SymbologyInfo SymbologyInfo => throw new NotImplementedException();
    protected override string BuildPattern() => throw new NotImplementedException();
    public override bool CheckValid() => throw new NotImplementedException();
}
