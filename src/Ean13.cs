// SKELETON: compiling placeholder, to be replaced by the real implementation.
namespace SynoDor;

internal class Ean13 : AUpcEanSymbologyBase
{
    public Ean13(ABarcodeObject bc) : base(bc) { }
    Ean13(Ean13 copyFrom, ABarcodeObject bc) : base(copyFrom, bc) { }
    public Ean13(SynoDor.Serialization.DbSerializeItemProperties info) : base(info) { }
    public override ASymbologyBase DeepCopy(ABarcodeObject bc) => new Ean13(this, bc);
    public override SymbologyInfo SymbologyInfo => throw new NotImplementedException();
    public override bool SupportsAddOn => true;
    public override int NumOutsideDigits => 1;
    public override double SpaceBetweenLeftDigitAndBarcode => 0;
    public override double SpaceBetweenRightDigitAndBarcode => 0;
    protected override int[] LongBarPositions => new[] { 0, 2, 28, 30, 56, 58 };
    public override DigitPosition[] DigitPositionsFromTo => throw new NotImplementedException();
    public override double StartPositionOfAddin => 0;
    protected override string BuildPattern() => throw new NotImplementedException();
    public override bool CheckValid() => throw new NotImplementedException();
}
