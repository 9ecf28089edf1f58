// SKELETON: compiling placeholder, to be replaced by the real implementation.
namespace SynoDor;

internal class Code93 : AMultiWidthSymbologyBase
{
    public Code93(ABarcodeObject bc) : base(bc) { }
    Code93(Code93 copyFrom, ABarcodeObject bc) : base(copyFrom, bc) { }
    public Code93(SynoDor.Serialization.DbSerializeItemProperties info) : base(info) { }
    public override ASymbologyBase DeepCopy(ABarcodeObject bc) => new Code93(this, bc);
    public override SymbologyInfo SymbologyInfo => throw new NotImplementedException();
    protected override string BuildPattern() => throw new NotImplementedException();
    public override bool CheckValid() => throw new NotImplementedException();
}
