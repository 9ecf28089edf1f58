// SKELETON: compiling placeholder, to be replaced by the real implementation.
namespace SynoDor;

internal class Codabar : AMultiWidthSymbologyBase
{
    public Codabar(ABarcodeObject bc) : base(bc) { }
    Codabar(Codabar copyFrom, ABarcodeObject bc) : base(copyFrom, bc) { }
    public Codabar(SynoDor.Serialization.DbSerializeItemProperties info) : base(info) { }
    public override ASymbologyBase DeepCopy(ABarcodeObject bc) => new Codabar(this, bc);
    public override SymbologyInfo SymbologyInfo => throw new NotImplementedException();
    protected override string BuildPattern() => throw new NotImplementedException();
    public override bool CheckValid() => throw new NotImplementedException();
}
