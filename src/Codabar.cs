using System.Collections.Generic;
using System.Text;

namespace SynoDor;

/// <summary>
/// Codabar: the digits and - $ : / . +, between a start and a stop character A, B, C or D that the
/// user types as part of the data (e.g. "A123456B"). Seven elements a character, wide elements three
/// narrow bars wide, and a narrow space between characters. No check digit.
/// </summary>
internal class Codabar : AMultiWidthSymbologyBase
{
    const string Characters = "0123456789-$:/.+ABCD";

    /// <summary>
    /// Element widths (bar, space, … bar) of the characters in <see cref="Characters"/>.
    /// </summary>
    static readonly string[] Patterns =
    {
        "1111133", "1111331", "1113113", "3311111", "1131131", "3111131", "1311113", "1311311", "1331111", "3113111", // 0-9
        "1113311", "1133111", "3111313", "3131113", "3131311", "1131313",                                         // - $ : / . +
        "1133131", "1313113", "1113133", "1113331",                                                               // A-D
    };

    public override SymbologyInfo SymbologyInfo => new SymbologyInfo(
        new List<string>
        {
            "Codabar",
            "Valid Characters:|0-9, - $ : / . +",
            "Start/Stop Characters:|A, B, C or D",
            "Number of Characters:|Variable",
            "Check Digit:|None",
            "Enter the start and stop characters with the data, e.g. A123456B.",
        }
    );

    public override string DefaultBarcode => "A000000000000A";

    public Codabar(ABarcodeObject bc) : base(bc) { }

    Codabar(Codabar copyFrom, ABarcodeObject bc) : base(copyFrom, bc) { }

    public Codabar(DbSerializeItemProperties info) : base(info) { }

    public override ASymbologyBase DeepCopy(ABarcodeObject bc) => new Codabar(this, bc);

    public override bool CheckValid()
    {
        var data = TheBarcodeData.TheInts;
        if (data.Count < 3) return false;
        for (int i = 0; i < data.Count; i++)
        {
            int index = Characters.IndexOf((char)data[i]);
            bool startOrStop = i == 0 || i == data.Count - 1;
            // A-D (index 16-19) only as the first and last character, and there they are required.
            if (index < 0 || (index >= 16) != startOrStop) return false;
        }
        return true;
    }

    protected override string BuildPattern()
    {
        var pat = new StringBuilder();
        foreach (var c in TheBarcodeData.TheInts)
        {
            if (pat.Length > 0) pat.Append('1');
            pat.Append(Patterns[Characters.IndexOf((char)c)]);
        }
        return pat.ToString();
    }
}
