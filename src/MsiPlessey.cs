// SKELETON: compiling placeholder, to be replaced by the real implementation.
namespace SynoDor;

internal class MsiPlessey : AMultiWidthSymbologyBase
{
    public MsiPlesseyCheckDigitOptions MsiPlesseyCheckDigit { get; set; }
    public bool ShowCheckDigitInText { get; set; }
    public MsiPlessey(ABarcodeObject bc) : base(bc) { }
    MsiPlessey(MsiPlessey copyFrom, ABarcodeObject bc) : base(copyFrom, bc) { }
    public MsiPlessey(SynoDor.Serialization.DbSerializeItemProperties info) : base(info) { }
    public override ASymbologyBase DeepCopy(ABarcodeObject bc) => new MsiPlessey(this, bc);
    public override SymbologyInfo SymbologyInfo => throw new NotImplementedException();
    protected override string BuildPattern() => throw new NotImplementedException();
    public override bool CheckValid() => throw new NotImplementedException();
}
