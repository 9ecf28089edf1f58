using System.Collections.Generic;
using System.Text;

namespace SynoDor;

/// <summary>
/// Standard (Industrial) 2 of 5: every digit is five bars, two of them wide, each followed by a
/// narrow space; the spaces carry no data. The optional check digit is modulo 10 with weights 3
/// and 1, as for Interleaved 2 of 5.
/// </summary>
internal class Standard2Of5 : AOptionalCheckDigitSymbologyBase
{
    /// <summary>
    /// Start: wide, wide and narrow bar; stop: wide, narrow and wide bar; narrow spaces.
    /// </summary>
    const string Start = "313111";
    const string Stop = "31113";

    public override SymbologyInfo SymbologyInfo => new SymbologyInfo(
        new List<string>
        {
            "Standard 2 of 5",
            "Valid Characters:|0-9",
            "Number of Characters:|Variable",
            "Check Digit:|Optional, modulo 10 (weights 3 and 1)",
        }
    );

    public Standard2Of5(ABarcodeObject bc) : base(bc) { }

    Standard2Of5(Standard2Of5 copyFrom, ABarcodeObject bc) : base(copyFrom, bc) { }

    public Standard2Of5(DbSerializeItemProperties info) : base(info) { }

    public override ASymbologyBase DeepCopy(ABarcodeObject bc) => new Standard2Of5(this, bc);

    public override bool CheckValid() => MyMath.HasOnlyDigits(DataAsString());

    /// <summary>
    /// Sets the text with or without the check digit.
    /// </summary>
    protected override void FixBarcodeData()
    {
        TheBarcodeData.SetTheIntsWithOptionalCheckDigit(AddOptionalCheckDigit, Interleaved2Of5.CheckDigit(DataAsString()), ShowCheckDigitInText);
    }

    protected override string BuildPattern()
    {
        var digits = DataAsString();
        if (AddOptionalCheckDigit) digits += Interleaved2Of5.CheckDigit(digits);

        var pat = new StringBuilder(Start);
        foreach (var d in digits)
        {
            foreach (var bar in Interleaved2Of5.DigitWidths[MyMath.ToDigit(d)])
            {
                pat.Append(bar);
                pat.Append('1');
            }
        }
        pat.Append(Stop);
        return pat.ToString();
    }
}
