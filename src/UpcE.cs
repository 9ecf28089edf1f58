/*
 * Encodes UPC-E data, which is eight digits starting with 0 and ending in a check digit, plus an
 * optional 2- or 5-digit add-on. The check digit is not computed from the eight digits directly.
 * UpceToUpca expands the first seven into an eleven-digit UPC-A form, and FixBarcodeData and
 * CheckValid both compute the check digit from that form. BuildPattern encodes only the six middle
 * digits and picks A or B patterns for each from a parity row chosen by the check digit.
 */
using SynoDor.Serialization;
using System.Collections.Generic;
using System.Text;

namespace SynoDor;

/// <summary>
/// Main implementation of the UPC-E barcode symbol.
/// </summary>
internal class UpcE : AUpcEanSymbologyBase
{
    #region Reference properties

    public override SymbologyInfo SymbologyInfo =>
        new(new List<string> {"UPC E", "Valid Characters:|0-9", "Number of Characters:|8",
                "Check Digit:|Required, as 8th digit", "Must begin with 0 (zero)", "Enter 7 digits to have the check digit added automatically.", "Incorrect check digits are corrected automatically.",
                "Supports a 2-digit or 5-digit Add-On."});

    public override bool SupportsAddOn => true;

    public override int NumOutsideDigits => 2;

    public override double SpaceBetweenLeftDigitAndBarcode => 3;

    public override double SpaceBetweenRightDigitAndBarcode => 3;

    protected override int[] LongBarPositions => new[] { 0, 2, 28, 30, 32 };

    public override DigitPosition[] DigitPositionsFromTo => _digitPositionsFromTo;

    public override double StartPositionOfAddOn { get; } = 64.5;

    public override string DefaultBarcode => AddOnType switch
    {
        AddOnOptions.Add2 => "0000000099",
        AddOnOptions.Add5 => "0000000099999",
        _ => "00000000"
    };

    /// <summary>
    /// One small leading digit, six centred digits and one small trailing digit make eight in all.
    /// </summary>
    private readonly DigitPosition[] _digitPositionsFromTo = new[]
        {
            new DigitPosition { Left = 00,  Right = 00,  NumDigits = 1, Alignment = 'R', DigitSize = 'S' },
            new DigitPosition { Left = 06, Right = 47, NumDigits = 6, Alignment = 'C', DigitSize = 'N' },
            new DigitPosition { Left = 57,Right = 57, NumDigits = 1, Alignment = 'L', DigitSize = 'S' }
        };

    /// <summary>
    /// There is one row for each check digit from 0 to 9, and each letter says whether digit 1 to 6
    /// uses PatternsA or PatternsB. For example, check digit 3 gives "BBAAAB": digits 1, 2 and 6
    /// use B, and digits 3 to 5 use A.
    /// </summary>
    private readonly string[] _upceParity = new[]
    {
        "BBBAAA", "BBABAA", "BBAABA", "BBAAAB", "BABBAA", "BAABBA", "BAAABB", "BABABA", "BABAAB", "BAABAB"
    };

    #endregion

    #region Constructor

    public UpcE(ABarcodeObject? bc)
        : base(bc)
    {
    }

    private UpcE(UpcE copyFrom, ABarcodeObject? bc)
        : base(copyFrom, bc)
    {
    }

    public UpcE(DbSerializeItemProperties info)
        : base(info)
    {
    }

    #endregion

    #region Methods

    public override ASymbologyBase DeepCopy(ABarcodeObject bc) => new UpcE(this,bc);

    protected override void FixBarcodeData()
    {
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
        if (
            (length == 7 + addChars && AddCheckDigitIfMissing)
            ||
            (length == 8 + addChars && FixCheckDigitIfIncorrect)
           )
        {
            // Only the first seven characters are kept, so any check digit already present is
            // dropped and recomputed before the add-on tail is appended again.
            var substring = TheBarcodeData.DisplayText[..7];
            var upcA = UpceToUpca(substring);
            TheBarcodeData.SetTo(substring + CheckDigit(11, upcA) + TheBarcodeData.DisplayText[(length - addChars)..], false);
        }
    }

    /// <summary>
    /// Rebuilds the eleven-digit UPC-A form from seven UPC-E characters. The layout is chosen by
    /// the seventh character; the first is ignored and always written as '0'. Example: "0123453"
    /// ends in '3', so it becomes "0" + "123" + "00000" + "45" = "01230000045". Every branch yields
    /// eleven characters, and a seventh character that is not a digit throws.
    /// </summary>
    private string UpceToUpca(string substring)
    {
        var r = substring[6];
        if (r >= '0' && r <= '2')
            return $"{'0'}{substring[1..3]}{r}{"0000"}{substring.Substring(3, 3)}";
        if (r == '3')
            return $"{'0'}{substring[1..4]}{"00000"}{substring.Substring(4, 2)}";
        if (r == '4')
            return $"{'0'}{substring[1..5]}{"00000"}{substring.Substring(5, 1)}";
        if (r >= '5' && r <= '9')
            return $"{'0'}{substring[1..6]}{"0000"}{substring.Substring(6, 1)}";
        throw new System.Exception("Invalid input for upce");
    }

    public override bool CheckValid()
    {
        if (!MyMath.HasOnlyDigits(TheBarcodeData.DisplayText))
            return false;
        // Only a leading 0 is accepted, matching the '0' that UpceToUpca always writes.
        if (TheBarcodeData.DisplayText[0] != '0')
            return false;
        var addChars = AddOnType switch
        {
            AddOnOptions.Add2 => 2,
            AddOnOptions.Add5 => 5,
            _ => 0
        };

        if (TheBarcodeData.DisplayText.Length == 7 + addChars && AddCheckDigitIfMissing)
            return true;

        // Past this point the text holds exactly eight main digits, so index 7 is the check digit.
        if (TheBarcodeData.DisplayText.Length != 8 + addChars)
            return false;

        if (FixCheckDigitIfIncorrect)
            return true;

        if (TheBarcodeData.DisplayText[7] == CheckDigit(11, UpceToUpca(TheBarcodeData.DisplayText[..7]))[0])
            return true;

        return false;
    }

    protected override string BuildPattern()
    {
        var s = TheBarcodeData.DisplayText;
        // The check digit gets no bars of its own and only selects the parity row; the leading '0'
        // is not encoded either.
        var checkDigit = s[7];
        var sb = new StringBuilder();
        var parity = _upceParity[MyMath.ToDigit(checkDigit)];
        sb.Append("111");
        for (var i = 1; i < 7; i++)
        {
            sb.Append(parity[i - 1] == 'A' ? PatternsA[MyMath.ToDigit(s[i])] : PatternsB[MyMath.ToDigit(s[i])]);
        }
        // There are no middle bars; this six-character end guard closes the main symbol.
        sb.Append("111111");

        // Add 2 or 5
        if (AddOnType == AddOnOptions.Add2)
        {
            // Add-on digits start at index 8, right after the check digit.
            sb.Append('9');
            Add2(sb,s.Substring(8,2));
        }
        else if (AddOnType == AddOnOptions.Add5)
        {
            sb.Append('9');
            Add5(sb, s.Substring(8, 5));
        }

        return sb.ToString();
    }
    #endregion
}
