/*
 * Encodes UPC-A data, which is twelve digits with the check digit last, plus an optional 2- or
 * 5-digit add-on, into a pattern string built from the base class's digit tables. FixBarcodeData
 * completes or replaces the check digit. CheckValid accepts the lengths FixBarcodeData can repair,
 * or text whose check digit already matches. BuildPattern reads digits at fixed indexes and relies
 * on twelve main digits being present.
 */
using SynoDor.Serialization;
using System.Collections.Generic;
using System.Text;

namespace SynoDor;

/// <summary>
/// UPC-A barcode symbology and its parameters. This only includes the
/// parameters that are symbology specific.
/// </summary>
internal class UpcA : AUpcEanSymbologyBase
{
    #region Reference properties

    public override SymbologyInfo SymbologyInfo =>
        new(new List<string> { "UPC-A", "Valid Characters:|0-9", "Number of Characters:|12", "Check Digit:|Required, as 12th digit", "Enter 11 digits to have the check digit added automatically.", "Incorrect check digits are corrected automatically.", "Supports a 2-digit or 5-digit Add-On." });

    public override bool SupportsAddOn => true;

    public override int NumOutsideDigits => 2;

    public override double SpaceBetweenLeftDigitAndBarcode => 5;

    public override double SpaceBetweenRightDigitAndBarcode => 5;

    protected override int[] LongBarPositions => new int[] { 0, 2, 4, 6, 28, 30, 52, 54, 56, 58 };

    public override DigitPosition[] DigitPositionsFromTo => _digitPositionsFromTo;

    public override double StartPositionOfAddOn => 111.0;

    /// <summary>
    /// Each default is twelve zeros followed by the add-on digits, so its length is 12 plus the
    /// add-on length that FixBarcodeData and CheckValid expect.
    /// </summary>
    public override string DefaultBarcode => AddOnType switch
    {
        AddOnOptions.Add2 => "00000000000099",
        AddOnOptions.Add5 => "00000000000099999",
        _ => "000000000000"
    };

    /// <summary>
    /// The four groups show 1 + 5 + 5 + 1 = 12 digits, and the two small outer digits match
    /// NumOutsideDigits.
    /// </summary>
    private readonly DigitPosition[] _digitPositionsFromTo = new[]
        {
            new DigitPosition { Left = 00, Right = 00, NumDigits = 1, Alignment = 'R', DigitSize = 'S' },
            new DigitPosition { Left = 15, Right = 49, NumDigits = 5, Alignment = 'C', DigitSize = 'N' },
            new DigitPosition { Left = 54, Right = 88, NumDigits = 5, Alignment = 'C', DigitSize = 'N' },
            new DigitPosition { Left = 105,Right = 105,NumDigits = 1, Alignment = 'L', DigitSize = 'S' }
        };
    #endregion

    #region Constructor

    public UpcA(ABarcodeObject? bc)
        : base(bc)
    {
    }

    private UpcA(UpcA copyFrom, ABarcodeObject? bc)
        : base(copyFrom, bc)
    {
    }

    public UpcA(DbSerializeItemProperties info)
        : base(info)
    {
    }

    #endregion

    #region Methods

    public override ASymbologyBase DeepCopy(ABarcodeObject bc) => new UpcA(this, bc);

    protected override void FixBarcodeData()
    {
        // addChars is how many add-on characters follow the main digits; it is 0 when there is no
        // add-on.
        var addChars = 0;
        switch (AddOnType)
        {
            case AddOnOptions.Add2:
                addChars = 2;
                break;
            case AddOnOptions.Add5:
                addChars = 5;
                break;
        }

        var length = TheBarcodeData.DisplayText.Length;
        // Example with Add2: "1234567890199" has 13 = 11 + 2 characters. With
        // AddCheckDigitIfMissing it becomes the first 11 digits, then the computed check digit,
        // then "99". With 14 characters and FixCheckDigitIfIncorrect, the old 12th digit is
        // replaced the same way.
        if (
            (length == 11 + addChars && AddCheckDigitIfMissing)
            ||
            (length == 12 + addChars && FixCheckDigitIfIncorrect)
           )
            TheBarcodeData.SetTo(
                TheBarcodeData.DisplayText[..11] + CheckDigit(11, null) +
                TheBarcodeData.DisplayText[(length - addChars)..], false);
    }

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

        // These lengths pass without a check-digit test because FixBarcodeData rewrites the check
        // digit.
        if (
            TheBarcodeData.DisplayText.Length == 11 + addChars && AddCheckDigitIfMissing
            ||
            TheBarcodeData.DisplayText.Length == 12 + addChars && FixCheckDigitIfIncorrect
           )
            return true;

        // Otherwise the text is valid only with exactly twelve main digits and a 12th digit equal
        // to the computed one.
        if (TheBarcodeData.DisplayText.Length == 12 + addChars && TheBarcodeData.DisplayText[11] == CheckDigit(11, null)[0])
            return true;

        return false;
    }

    protected override string BuildPattern()
    {
        var s = TheBarcodeData.DisplayText;
        var sb = new StringBuilder();

        // The pattern is a guard, six left digits from PatternsA, MiddleBars, six right digits
        // from PatternsC and a closing guard.
        sb.Append("111");
        for (var i = 0; i < 6; i++)
            sb.Append(PatternsA[MyMath.ToDigit(s[i])]);
        sb.Append(MiddleBars);
        for (var i = 6; i < 12; i++)
            sb.Append(PatternsC[MyMath.ToDigit(s[i])]);
        sb.Append("111");

        if (AddOnType == AddOnOptions.Add2)
        {
            // The '9' is appended only when an add-on is configured; the add-on digits start at
            // index 12.
            sb.Append('9');
            Add2(sb, s.Substring(12, 2));
        }
        else if (AddOnType == AddOnOptions.Add5)
        {
            sb.Append('9');
            Add5(sb, s.Substring(12, 5));
        }

        return sb.ToString();
    }

    #endregion
}
