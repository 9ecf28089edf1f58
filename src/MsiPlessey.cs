using System.Collections.Generic;
using System.Text;

namespace SynoDor;

/// <summary>
/// MSI Plessey: each digit is its four bits (most significant first), a 1 a wide bar and narrow
/// space, a 0 a narrow bar and wide space (2:1). Check digits: none, one modulo 10 (Luhn), or two
/// modulo 10 (the second over the data and the first).
/// </summary>
internal class MsiPlessey : AMultiWidthSymbologyBase
{
    const string Start = "21";
    const string Stop = "121";
    const string One = "21";
    const string Zero = "12";

    MsiPlesseyCheckDigitOptions _msiPlesseyCheckDigit = MsiPlesseyCheckDigitOptions.Mod10;
    bool _showCheckDigitInText;

    public override SymbologyInfo SymbologyInfo => new SymbologyInfo(
        new List<string>
        {
            "MSI Plessey",
            "Valid Characters:|0-9",
            "Number of Characters:|Variable",
            "Check Digit:|None, Mod 10 or Mod 10/10",
        }
    );

    public MsiPlesseyCheckDigitOptions MsiPlesseyCheckDigit
    {
        get => _msiPlesseyCheckDigit;
        set
        {
            _msiPlesseyCheckDigit = value;
            RedrawBarcodeObject();
        }
    }

    public bool ShowCheckDigitInText
    {
        get => _showCheckDigitInText;
        set
        {
            _showCheckDigitInText = value;
            RedrawBarcodeObject();
        }
    }

    public MsiPlessey(ABarcodeObject bc) : base(bc) { }

    MsiPlessey(MsiPlessey copyFrom, ABarcodeObject bc) : base(copyFrom, bc)
    {
        _msiPlesseyCheckDigit = copyFrom._msiPlesseyCheckDigit;
        _showCheckDigitInText = copyFrom._showCheckDigitInText;
    }

    public MsiPlessey(DbSerializeItemProperties info) : base(info)
    {
        _msiPlesseyCheckDigit = info.GetEnum(nameof(MsiPlesseyCheckDigit), MsiPlesseyCheckDigitOptions.Mod10);
        if (info.Exists(nameof(ShowCheckDigitInText)))
            _showCheckDigitInText = info.GetBoolean(nameof(ShowCheckDigitInText));
    }

    public override ASymbologyBase DeepCopy(ABarcodeObject bc) => new MsiPlessey(this, bc);

    public override void DbSerialize(DbSerializeItemProperties info)
    {
        base.DbSerialize(info);
        info.AddValue(nameof(MsiPlesseyCheckDigit), MsiPlesseyCheckDigit);
        info.AddValue(nameof(ShowCheckDigitInText), ShowCheckDigitInText);
    }

    public override bool CheckValid() => MyMath.HasOnlyDigits(DataAsString());

    /// <summary>
    /// Sets the text with or without the check digits.
    /// </summary>
    protected override void FixBarcodeData()
    {
        TheBarcodeData.SetTheIntsWithOptionalCheckDigit(MsiPlesseyCheckDigit != MsiPlesseyCheckDigitOptions.None, CheckDigits(DataAsString()), ShowCheckDigitInText);
    }

    protected override string BuildPattern()
    {
        var digits = DataAsString();
        digits += CheckDigits(digits);

        var pat = new StringBuilder(Start);
        foreach (var d in digits)
        {
            int value = MyMath.ToDigit(d);
            for (int bit = 3; bit >= 0; bit--)
                pat.Append(((value >> bit) & 1) == 1 ? One : Zero);
        }
        pat.Append(Stop);
        return pat.ToString();
    }

    /// <summary>
    /// The check digits the option asks for: "", one or two.
    /// </summary>
    string CheckDigits(string digits)
    {
        switch (MsiPlesseyCheckDigit)
        {
            case MsiPlesseyCheckDigitOptions.Mod10:
                return Mod10(digits).ToString();
            case MsiPlesseyCheckDigitOptions.Mod1010:
                var first = Mod10(digits);
                return first.ToString() + Mod10(digits + first);
            default:
                return "";
        }
    }

    /// <summary>
    /// Luhn: from the right, every other digit starting with the rightmost is doubled (digits of the
    /// product added), and the check digit brings the sum to a multiple of 10. For example "1234567"
    /// gives 4.
    /// </summary>
    static char Mod10(string digits)
    {
        int sum = 0;
        for (int i = 0; i < digits.Length; i++)
        {
            int d = MyMath.ToDigit(digits[i]);
            if ((digits.Length - 1 - i) % 2 == 0)
            {
                d *= 2;
                if (d > 9) d -= 9;
            }
            sum += d;
        }
        return (char)('0' + (10 - sum % 10) % 10);
    }
}
