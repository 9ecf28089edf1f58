// SKELETON: compiling placeholder, to be replaced by the real implementation.
namespace SynoDor;

internal class Code128 : AMultiWidthSymbologyBase
{
    public Code128Subset TheSubset { get; set; }
    public Code128(ABarcodeObject bc) : base(bc) { }
    Code128(Code128 copyFrom, ABarcodeObject bc) : base(copyFrom, bc) { }
    public Code128(SynoDor.Serialization.DbSerializeItemProperties info) : base(info) { }
    public override ASymbologyBase DeepCopy(ABarcodeObject bc) => new Code128(this, bc);
    public override SymbologyInfo SymbologyInfo => throw new NotImplementedException();
    protected override string BuildPattern() => throw new NotImplementedException();
    public override bool CheckValid() => throw new NotImplementedException();
}
