// SKELETON: compiling placeholder, to be replaced by the real implementation.
namespace SynoDor;

internal class Standard2Of5 : AMultiWidthSymbologyBase
{
    public bool AddOptionalCheckDigit { get; set; }
    public bool ShowCheckDigitInText { get; set; }
    public Standard2Of5(ABarcodeObject bc) : base(bc) { }
    Standard2Of5(Standard2Of5 copyFrom, ABarcodeObject bc) : base(copyFrom, bc) { }
    public Standard2Of5(SynoDor.Serialization.DbSerializeItemProperties info) : base(info) { }
    public override ASymbologyBase DeepCopy(ABarcodeObject bc) => new Standard2Of5(this, bc);
    public override SymbologyInfo SymbologyInfo => throw new NotImplementedException();
    protected override string BuildPattern() => throw new NotImplementedException();
    public override bool CheckValid() => throw new NotImplementedException();
}
