// SKELETON: compiling placeholder, to be replaced by the real implementation.
namespace SynoDor;

internal class Code39 : AMultiWidthSymbologyBase
{
    public bool AddOptionalCheckDigit { get; set; }
    public bool ShowCheckDigitInText { get; set; }
    public Code39(ABarcodeObject bc) : base(bc) { }
    Code39(Code39 copyFrom, ABarcodeObject bc) : base(copyFrom, bc) { }
    public Code39(SynoDor.Serialization.DbSerializeItemProperties info) : base(info) { }
    public override ASymbologyBase DeepCopy(ABarcodeObject bc) => new Code39(this, bc);
    public override SymbologyInfo SymbologyInfo => throw new NotImplementedException();
    protected override string BuildPattern() => throw new NotImplementedException();
    public override bool CheckValid() => throw new NotImplementedException();
}
