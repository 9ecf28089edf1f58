using SynoDor.Serialization;
using System.Collections.Generic;
using System.Text;

namespace SynoDor;

/// <summary>
/// EAN-13 barcode symbology and its parameters. This only includes the
/// parameters that are symbology specific.
/// </summary>
internal class Ean13 : AUpcEanSymbologyBase
{
    #region Reference properties

    public override SymbologyInfo SymbologyInfo =>
        new(new List<string> { "EAN-13", "Valid Characters:|0-9", "Number of Characters:|13", "Check Digit:|Required, as 13th digit", "Enter 12 digits to have the check digit added automatically.", "Incorrect check digits are corrected automatically.", "Supports a 2-digit or 5-digit Add-On." });

    public override bool SupportsAddOn => true;

    /// <summary>
    /// Only the leading digit is printed outside the bars, on the left.
    /// </summary>
    public override int NumOutsideDigits => 1;

    public override double SpaceBetweenLeftDigitAndBarcode => 4;

    public override double SpaceBetweenRightDigitAndBarcode => 0;

    /// <summary>
    /// Module indexes of the start, centre and end guard bars, which are drawn longer than the
    /// data bars.
    /// </summary>
    protected override int[] LongBarPositions => new[] { 0, 2, 28, 30, 56, 58 };

    public override DigitPosition[] DigitPositionsFromTo => _digitPositionsFromTo;

    /// <summary>
    /// Where the add-on digits start: the left gap, the 95 modules of the main symbol and the
    /// 9-module gap, plus two modules.
    /// </summary>
    public override double StartPositionOfAddOn => 110.0;

    /// <summary>
    /// Thirteen zeros form a valid code because the check digit of all zeros is zero; the add-on
    /// digits follow the thirteenth digit.
    /// </summary>
    public override string DefaultBarcode => AddOnType switch
    {
        AddOnOptions.Add2 => "000000000000099",
        AddOnOptions.Add5 => "000000000000099999",
        _ => "0000000000000"
    };

    /// <summary>
    /// The leading digit sits left of the bars; the two groups of six digits sit under the
    /// characters that encode them (modules 3-45 and 50-92, shifted by the left gap).
    /// </summary>
    private readonly DigitPosition[] _digitPositionsFromTo = new[]
        {
            new DigitPosition { Left = 00, Right = 00, NumDigits = 1, Alignment = 'R', DigitSize = 'N' },
            new DigitPosition { Left = 07, Right = 49, NumDigits = 6, Alignment = 'C', DigitSize = 'N' },
            new DigitPosition { Left = 54, Right = 96, NumDigits = 6, Alignment = 'C', DigitSize = 'N' }
        };

    /// <summary>
    /// Indexed by the leading digit, each entry gives the A or B pattern set for each of the six
    /// digits of the left half; the leading digit itself is not drawn as bars.
    /// </summary>
    private readonly string[] _ean13Parity = new[]
    {
        "AAAAAA", "AABABB", "AABBAB", "AABBBA", "ABAABB", "ABBAAB", "ABBBAA", "ABABAB", "ABABBA", "ABBABA"
    };

    #endregion

    #region Constructor

    public Ean13(ABarcodeObject bc)
        : base(bc)
    {
    }

    private Ean13(Ean13 copyFrom, ABarcodeObject bc)
        : base(copyFrom, bc)
    {
    }

    public Ean13(DbSerializeItemProperties info)
        : base(info)
    {
    }

    #endregion

    #region Methods

    public override ASymbologyBase DeepCopy(ABarcodeObject bc) => new Ean13(this, bc);

    /// <summary>
    /// With 12 digits the check digit is appended, with 13 it is recomputed; the add-on digits
    /// stay behind it.
    /// </summary>
    protected override void FixBarcodeData()
    {
        var addChars = AddOnType switch
        {
            AddOnOptions.Add2 => 2,
            AddOnOptions.Add5 => 5,
            _ => 0
        };

        var length = TheBarcodeData.DisplayText.Length;
        if (
            (length == 12 + addChars && AddCheckDigitIfMissing)
            ||
            (length == 13 + addChars && FixCheckDigitIfIncorrect)
           )
            TheBarcodeData.SetTo(
                TheBarcodeData.DisplayText[..12] + CheckDigit(12, null) +
                TheBarcodeData.DisplayText[(length - addChars)..], false);
    }

    /// <summary>
    /// A 13-digit code with a wrong check digit counts as invalid unless FixCheckDigitIfIncorrect
    /// is set.
    /// </summary>
    public override bool CheckValid()
    {
        if (!MyMath.HasOnlyDigits(TheBarcodeData.DisplayText))
            return false;
        var addChars = AddOnType switch
        {
            AddOnOptions.Add2 => 2,
            AddOnOptions.Add5 => 5,
            _ => 0
        };

        var length = TheBarcodeData.DisplayText.Length;
        if (length == 12 + addChars && AddCheckDigitIfMissing)
            return true;
        if (length != 13 + addChars)
            return false;
        if (FixCheckDigitIfIncorrect)
            return true;
        return TheBarcodeData.DisplayText[12] == CheckDigit(12, null)[0];
    }

    protected override string BuildPattern()
    {
        // This relies on FixBarcodeData having run and CheckValid having passed.
        var s = TheBarcodeData.DisplayText;
        var sb = new StringBuilder();
        var parity = _ean13Parity[MyMath.ToDigit(s[0])];

        sb.Append("111");
        for (var i = 1; i < 7; i++)
            sb.Append(parity[i - 1] == 'A' ? PatternsA[MyMath.ToDigit(s[i])] : PatternsB[MyMath.ToDigit(s[i])]);
        sb.Append(MiddleBars);
        for (var i = 7; i < 13; i++)
            sb.Append(PatternsC[MyMath.ToDigit(s[i])]);
        sb.Append("111");

        if (AddOnType == AddOnOptions.Add2)
        {
            sb.Append('9');
            Add2(sb, s.Substring(13, 2));
        }
        else if (AddOnType == AddOnOptions.Add5)
        {
            sb.Append('9');
            Add5(sb, s.Substring(13, 5));
        }

        return sb.ToString();
    }

    #endregion
}
