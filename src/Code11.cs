// SKELETON: compiling placeholder, to be replaced by the real implementation.
namespace SynoDor;

internal class Code11 : AMultiWidthSymbologyBase
{
    public Code11CheckDigitOptions Code11OptionalCheckDigits { get; set; }
    public bool ShowCheckDigitInText { get; set; }
    public Code11(ABarcodeObject bc) : base(bc) { }
    Code11(Code11 copyFrom, ABarcodeObject bc) : base(copyFrom, bc) { }
    public Code11(SynoDor.Serialization.DbSerializeItemProperties info) : base(info) { }
    public override ASymbologyBase DeepCopy(ABarcodeObject bc) => new Code11(this, bc);
    public override SymbologyInfo SymbologyInfo => throw new NotImplementedException();
    protected override string BuildPattern() => throw new NotImplementedException();
    public override bool CheckValid() => throw new NotImplementedException();
}
