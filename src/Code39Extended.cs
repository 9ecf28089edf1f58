using System.Collections.Generic;
using System.Text;

namespace SynoDor;

/// <summary>
/// Code 39 Extended (full ASCII): every ASCII character 0-127 is written with the Code 39
/// characters, those outside the Code 39 set as a pair led by $, %, / or +. The optional mod 43
/// check character is taken over the Code 39 characters and is itself not expanded.
/// </summary>
internal class Code39Extended : Code39
{
    public override SymbologyInfo SymbologyInfo => new SymbologyInfo(
        new List<string>
        {
            "Code 39 Extended",
            "Valid Characters:|ASCII 0-127",
            "Number of Characters:|Variable",
            "Check Digit:|Optional, modulo 43",
            "Control characters can be entered as ^000 to ^031.",
            "The start and stop characters (*) are added automatically.",
        }
    );

    public Code39Extended(ABarcodeObject bc) : base(bc) { }

    Code39Extended(Code39Extended copyFrom, ABarcodeObject bc) : base(copyFrom, bc) { }

    public Code39Extended(DbSerializeItemProperties info) : base(info) { }

    public override ASymbologyBase DeepCopy(ABarcodeObject bc) => new Code39Extended(this, bc);

    public override bool CheckValid()
    {
        var data = TheBarcodeData.TheInts;
        if (data.Count == 0) return false;
        foreach (var c in data)
        {
            if (c < 0 || c > 127) return false;
        }
        return true;
    }

    /// <summary>
    /// The data as Code 39 characters, e.g. "Ab" gives "A+B".
    /// </summary>
    protected override string SymbolCharacters()
    {
        var sb = new StringBuilder();
        foreach (var c in TheBarcodeData.TheInts) sb.Append(ToCode39(c));
        return sb.ToString();
    }

    /// <summary>
    /// The full ASCII table of Code 39: one or two Code 39 characters for an ASCII code 0-127.
    /// Code 93 uses the same pairs, with its own shift characters in place of $, %, / and +.
    /// </summary>
    internal static string ToCode39(int c)
    {
        if (c == 0) return "%U";
        if (c <= 26) return "$" + (char)('A' + c - 1);          // 1-26 → $A-$Z
        if (c <= 31) return "%" + (char)('A' + c - 27);         // 27-31 → %A-%E
        if (c == ' ' || c == '-' || c == '.' || (c >= '0' && c <= '9') || (c >= 'A' && c <= 'Z'))
            return ((char)c).ToString();
        if (c <= 44) return "/" + (char)('A' + c - 33);         // ! " # $ % & ' ( ) * + , → /A-/L
        if (c == '/') return "/O";
        if (c == ':') return "/Z";
        if (c <= 63) return "%" + (char)('F' + c - 59);         // ; < = > ? → %F-%J
        if (c == '@') return "%V";
        if (c <= 95) return "%" + (char)('K' + c - 91);         // [ \ ] ^ _ → %K-%O
        if (c == '`') return "%W";
        if (c <= 122) return "+" + (char)('A' + c - 97);        // a-z → +A-+Z
        return "%" + (char)('P' + c - 123);                     // { | } ~ DEL → %P-%T
    }
}
