using System.Collections.Generic;
using System.Text;

namespace SynoDor;

/// <summary>
/// Code 93: 47 characters of nine modules (three bars, three spaces, each one to four modules
/// wide) between '*' start and stop characters, and two mandatory check characters C and K that
/// are not shown in the text. ASCII characters outside the 43-character set are written as a shift
/// character ($), (%), (/) or (+) followed by a letter (full ASCII).
/// </summary>
internal class Code93 : AMultiWidthSymbologyBase
{
    /// <summary>
    /// The characters with the values 0-42; 43-46 are the shift characters ($), (%), (/) and (+).
    /// </summary>
    const string Characters = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%";

    /// <summary>
    /// Element widths (bar, space, bar, space, bar, space) of the values 0-46.
    /// </summary>
    static readonly string[] Patterns =
    {
        "131112", "111213", "111312", "111411", "121113", "121212", "121311", "111114", "131211", "141111", // 0-9
        "211113", "211212", "211311", "221112", "221211", "231111", "112113", "112212", "112311", "122112", // A-J
        "132111", "111123", "111222", "111321", "121122", "131121", "212112", "212211", "211122", "211221", // K-T
        "221121", "222111", "112122", "112221", "122121", "123111", "121131", "311112", "311211", "321111", // U-Z - . space $
        "112131", "113121", "211131",                                                                       // / + %
        "121221", "312111", "311121", "122211",                                                             // ($) (%) (/) (+)
    };

    const string StartStop = "111141";

    public override SymbologyInfo SymbologyInfo => new SymbologyInfo(
        new List<string>
        {
            "Code 93",
            "Valid Characters:|ASCII 0-127",
            "Number of Characters:|Variable",
            "Check Digit:|Two, modulo 47, added automatically and not shown",
            "Control characters can be entered as ^000 to ^031.",
        }
    );

    public Code93(ABarcodeObject bc) : base(bc) { }

    Code93(Code93 copyFrom, ABarcodeObject bc) : base(copyFrom, bc) { }

    public Code93(DbSerializeItemProperties info) : base(info) { }

    public override ASymbologyBase DeepCopy(ABarcodeObject bc) => new Code93(this, bc);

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

    protected override string BuildPattern()
    {
        var values = new List<int>();
        foreach (var c in TheBarcodeData.TheInts)
        {
            int direct = Characters.IndexOf((char)c);
            if (direct >= 0)
            {
                values.Add(direct);
                continue;
            }
            // The shift character takes the place of the $, %, / or + that leads the Code 39 pair.
            var pair = Code39Extended.ToCode39(c);
            values.Add(43 + "$%/+".IndexOf(pair[0]));
            values.Add(Characters.IndexOf(pair[1]));
        }
        // C is weighted 1-20 and K 1-15, counting from the right; K includes C.
        values.Add(CheckValue(values, 20));
        values.Add(CheckValue(values, 15));

        var pat = new StringBuilder(StartStop);
        foreach (var v in values) pat.Append(Patterns[v]);
        pat.Append(StartStop);
        // Termination bar
        pat.Append('1');
        return pat.ToString();
    }

    static int CheckValue(List<int> values, int maxWeight)
    {
        int sum = 0;
        for (int i = 0; i < values.Count; i++)
        {
            int weight = (values.Count - 1 - i) % maxWeight + 1;
            sum += values[i] * weight;
        }
        return sum % 47;
    }
}
