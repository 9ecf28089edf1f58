// SKELETON: compiling placeholder, to be replaced by the real implementation.
namespace SynoDor;

internal class Code39Extended : AMultiWidthSymbologyBase
{
    public bool AddOptionalCheckDigit { get; set; }
    public bool ShowCheckDigitInText { get; set; }
    public Code39Extended(ABarcodeObject bc) : base(bc) { }
    Code39Extended(Code39Extended copyFrom, ABarcodeObject bc) : base(copyFrom, bc) { }
    public Code39Extended(SynoDor.Serialization.DbSerializeItemProperties info) : base(info) { }
    public override ASymbologyBase DeepCopy(ABarcodeObject bc) => new Code39Extended(this, bc);
    public override SymbologyInfo SymbologyInfo => throw new NotImplementedException();
    protected override string BuildPattern() => throw new NotImplementedException();
    public override bool CheckValid() => throw new NotImplementedException();
}
