using System.Collections.Generic;
using System.Text;

namespace SynoDor;

/// <summary>
/// Interleaved 2 of 5: digits in pairs, the first of a pair in the bars and the second in the
/// spaces, so the digit count (check digit included) must be even; InsertLeadingZero makes an odd
/// count even with a leading '0'. The optional check digit is modulo 10 with weights 3 and 1.
/// </summary>
internal class Interleaved2Of5 : AOptionalCheckDigitSymbologyBase
{
    /// <summary>
    /// The five element widths of each digit, two of them wide (three narrow bars). Standard 2 of 5
    /// uses the same widths for its bars.
    /// </summary>
    internal static readonly string[] DigitWidths =
    {
        "11331", "31113", "13113", "33111", "11313", "31311", "13311", "11133", "31131", "13131",
    };

    const string Start = "1111";
    const string Stop = "311";

    bool _insertLeadingZero;

    public override SymbologyInfo SymbologyInfo => new SymbologyInfo(
        new List<string>
        {
            "Interleaved 2 of 5",
            "Valid Characters:|0-9",
            "Number of Characters:|Even, check digit included",
            "Check Digit:|Optional, modulo 10 (weights 3 and 1)",
            "Insert Leading Zero adds a 0 in front of an odd number of digits.",
        }
    );

    public bool InsertLeadingZero
    {
        get => _insertLeadingZero;
        set
        {
            _insertLeadingZero = value;
            RedrawBarcodeObject();
        }
    }

    public Interleaved2Of5(ABarcodeObject bc) : base(bc) { }

    Interleaved2Of5(Interleaved2Of5 copyFrom, ABarcodeObject bc) : base(copyFrom, bc)
    {
        _insertLeadingZero = copyFrom._insertLeadingZero;
    }

    public Interleaved2Of5(DbSerializeItemProperties info) : base(info)
    {
        if (info.Exists(nameof(InsertLeadingZero)))
            _insertLeadingZero = info.GetBoolean(nameof(InsertLeadingZero));
    }

    public override ASymbologyBase DeepCopy(ABarcodeObject bc) => new Interleaved2Of5(this, bc);

    public override void DbSerialize(DbSerializeItemProperties info)
    {
        base.DbSerialize(info);
        info.AddValue(nameof(InsertLeadingZero), InsertLeadingZero);
    }

    public override bool CheckValid()
    {
        var digits = DataAsString();
        if (!MyMath.HasOnlyDigits(digits)) return false;
        // An odd count is only valid when FixBarcodeData will add the leading zero.
        return !IsOddCount(digits) || InsertLeadingZero;
    }

    /// <summary>
    /// Sets the text with or without the check digit, and with the leading zero when one is added.
    /// </summary>
    protected override void FixBarcodeData()
    {
        var digits = DataAsString();
        var check = CheckDigit(digits);
        TheBarcodeData.SetTheIntsWithOptionalCheckDigit(AddOptionalCheckDigit, check, ShowCheckDigitInText);
        if (IsOddCount(digits))
        {
            TheBarcodeData.SetTheIntsWithCheckDigits("0" + TheBarcodeData.InputText + (AddOptionalCheckDigit ? check.ToString() : ""),
                "0" + TheBarcodeData.DisplayText);
        }
    }

    protected override string BuildPattern()
    {
        var digits = DataAsString();
        if (AddOptionalCheckDigit) digits += CheckDigit(digits);
        // Only reached with an odd count when InsertLeadingZero is set (see CheckValid).
        if (digits.Length % 2 == 1) digits = "0" + digits;

        var pat = new StringBuilder(Start);
        for (int i = 0; i < digits.Length; i += 2)
        {
            var bars = DigitWidths[MyMath.ToDigit(digits[i])];
            var spaces = DigitWidths[MyMath.ToDigit(digits[i + 1])];
            for (int j = 0; j < 5; j++)
            {
                pat.Append(bars[j]);
                pat.Append(spaces[j]);
            }
        }
        pat.Append(Stop);
        return pat.ToString();
    }

    /// <summary>
    /// True when the digits, with the check digit if one is added, are an odd number.
    /// </summary>
    bool IsOddCount(string digits) => (digits.Length + (AddOptionalCheckDigit ? 1 : 0)) % 2 == 1;

    /// <summary>
    /// Modulo 10 check digit: weight 3 on the rightmost digit, then 1, 3, 1 … to the left; the
    /// check digit brings the sum to a multiple of 10. For example "123456" gives
    /// 6·3+5+4·3+3+2·3+1 = 45, so 5.
    /// </summary>
    internal static char CheckDigit(string digits)
    {
        int sum = 0;
        for (int i = 0; i < digits.Length; i++)
        {
            int weight = (digits.Length - 1 - i) % 2 == 0 ? 3 : 1;
            sum += MyMath.ToDigit(digits[i]) * weight;
        }
        return (char)('0' + (10 - sum % 10) % 10);
    }
}
