// SKELETON: compiling placeholder, to be replaced by the real implementation.
namespace SynoDor;

internal class Gs1128 : AMultiWidthSymbologyBase
{
    public Gs1AiTextFormat TheGs1TextFormat { get; set; }
    public Gs1128(ABarcodeObject bc) : base(bc) { }
    Gs1128(Gs1128 copyFrom, ABarcodeObject bc) : base(copyFrom, bc) { }
    public Gs1128(SynoDor.Serialization.DbSerializeItemProperties info) : base(info) { }
    public override ASymbologyBase DeepCopy(ABarcodeObject bc) => new Gs1128(this, bc);
    public override SymbologyInfo SymbologyInfo => throw new NotImplementedException();
    protected override string BuildPattern() => throw new NotImplementedException();
    public override bool CheckValid() => throw new NotImplementedException();
}
