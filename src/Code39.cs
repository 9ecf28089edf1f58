using System.Collections.Generic;
using System.Text;

namespace SynoDor;

/// <summary>
/// Code 39: 43 characters, each of nine elements with three wide ones, between '*' start and stop
/// characters the class adds itself. The optional check character is the sum of the character
/// values modulo 43.
/// </summary>
internal class Code39 : AOptionalCheckDigitSymbologyBase
{
    /// <summary>
    /// The character set in value order: the index is the value used by the mod 43 check.
    /// </summary>
    internal const string Characters = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%";

    /// <summary>
    /// Element widths (bar, space, bar, … bar) of each character in <see cref="Characters"/>,
    /// wide elements three narrow bars wide.
    /// </summary>
    static readonly string[] Patterns =
    {
        "111331311", "311311113", "113311113", "313311111", "111331113", // 0-4
        "311331111", "113331111", "111311313", "311311311", "113311311", // 5-9
        "311113113", "113113113", "313113111", "111133113", "311133111", // A-E
        "113133111", "111113313", "311113311", "113113311", "111133311", // F-J
        "311111133", "113111133", "313111131", "111131133", "311131131", // K-O
        "113131131", "111111333", "311111331", "113111331", "111131331", // P-T
        "331111113", "133111113", "333111111", "131131113", "331131111", // U-Y
        "133131111", "131111313", "331111311", "133111311", "131313111", // Z - . space $
        "131311131", "131113131", "111313131",                           // / + %
    };

    /// <summary>
    /// The '*' start and stop character.
    /// </summary>
    const string StartStop = "131131311";

    public override SymbologyInfo SymbologyInfo => new SymbologyInfo(
        new List<string>
        {
            "Code 39",
            "Valid Characters:|0-9, A-Z, - . $ / + % and space",
            "Number of Characters:|Variable",
            "Check Digit:|Optional, modulo 43",
            "The start and stop characters (*) are added automatically.",
        }
    );

    public Code39(ABarcodeObject bc) : base(bc) { }

    protected Code39(Code39 copyFrom, ABarcodeObject bc) : base(copyFrom, bc) { }

    public Code39(DbSerializeItemProperties info) : base(info) { }

    public override ASymbologyBase DeepCopy(ABarcodeObject bc) => new Code39(this, bc);

    public override bool CheckValid()
    {
        var data = TheBarcodeData.TheInts;
        if (data.Count == 0) return false;
        foreach (var c in data)
        {
            // Lower case and '*' are not Code 39 characters; Code 39 Extended encodes them.
            if (Characters.IndexOf((char)c) < 0) return false;
        }
        return true;
    }

    /// <summary>
    /// Sets the text with or without the check character.
    /// </summary>
    protected override void FixBarcodeData()
    {
        TheBarcodeData.SetTheIntsWithOptionalCheckDigit(AddOptionalCheckDigit, CheckCharacter(SymbolCharacters()), ShowCheckDigitInText);
    }

    protected override string BuildPattern()
    {
        var symbolChars = SymbolCharacters();
        if (AddOptionalCheckDigit) symbolChars += CheckCharacter(symbolChars);
        return PatternWithStartStop(symbolChars);
    }

    /// <summary>
    /// The data as Code 39 characters.
    /// </summary>
    protected virtual string SymbolCharacters() => DataAsString();

    /// <summary>
    /// The mod 43 check character over Code 39 characters (all must be in <see cref="Characters"/>).
    /// For example "ABC-123" gives 10+11+12+36+1+2+3 = 75, 75 mod 43 = 32, which is 'W'.
    /// </summary>
    internal static char CheckCharacter(string symbolChars)
    {
        int sum = 0;
        foreach (var c in symbolChars) sum += Characters.IndexOf(c);
        return Characters[sum % 43];
    }

    /// <summary>
    /// The pattern of the given Code 39 characters between '*' start and stop characters, with a
    /// one narrow bar gap between characters.
    /// </summary>
    internal static string PatternWithStartStop(string symbolChars)
    {
        var pat = new StringBuilder(StartStop);
        foreach (var c in symbolChars)
        {
            pat.Append('1');
            pat.Append(Patterns[Characters.IndexOf(c)]);
        }
        pat.Append('1');
        pat.Append(StartStop);
        return pat.ToString();
    }
}
