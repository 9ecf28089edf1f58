using System.Collections.Generic;
using System.Text;

namespace SynoDor;

/// <summary>
/// GS1-128: Code 128 with FNC1 after the start character, holding GS1 element strings: an
/// application identifier (AI) followed by its data. Data of variable length ends with ^F1 (FNC1)
/// unless it is the last element. TheGs1TextFormat only changes the human-readable text, e.g.
/// "0112345678901231", "(01)12345678901231" or "(01) 12345678901231".
/// </summary>
internal class Gs1128 : Code128
{
    /// <summary>
    /// Common AIs: "AI,length,F|V,N|X" where F is a fixed and V a maximum length, N digits only and
    /// X the GS1 character set 82. The AIs 310n-369n are added in <see cref="BuildAiTable"/>.
    /// </summary>
    static readonly string[] CommonAis =
    {
        "00,18,F,N", "01,14,F,N", "02,14,F,N", "10,20,V,X", "11,6,F,N", "12,6,F,N", "13,6,F,N", "15,6,F,N",
        "16,6,F,N", "17,6,F,N", "20,2,F,N", "21,20,V,X", "22,20,V,X", "30,8,V,N", "37,8,V,N",
        "90,30,V,X", "91,90,V,X", "92,90,V,X", "93,90,V,X", "94,90,V,X", "95,90,V,X", "96,90,V,X",
        "97,90,V,X", "98,90,V,X", "99,90,V,X",
        "235,28,V,X", "240,30,V,X", "241,30,V,X", "242,6,V,N", "243,20,V,X", "250,30,V,X", "251,30,V,X",
        "253,30,V,X", "254,20,V,X", "255,25,V,N",
        "400,30,V,X", "401,30,V,X", "402,17,F,N", "403,30,V,X", "410,13,F,N", "411,13,F,N", "412,13,F,N",
        "413,13,F,N", "414,13,F,N", "415,13,F,N", "416,13,F,N", "417,13,F,N", "420,20,V,X", "421,12,V,X",
        "422,3,F,N", "423,15,V,N", "424,3,F,N", "425,15,V,N", "426,3,F,N", "427,3,V,X",
        "710,20,V,X", "711,20,V,X", "712,20,V,X", "713,20,V,X", "714,20,V,X", "715,20,V,X",
        "7001,13,F,N", "7002,30,V,X", "7003,10,F,N", "7004,4,V,N", "7005,12,V,X", "7006,6,F,N",
        "7007,12,V,N", "7008,3,V,X", "7009,10,V,X", "7010,2,V,X", "7020,20,V,X", "7021,20,V,X",
        "7022,20,V,X", "7023,30,V,X", "7040,4,F,X", "7240,20,V,X",
        "8001,14,F,N", "8002,20,V,X", "8003,30,V,X", "8004,30,V,X", "8005,6,F,N", "8006,18,F,N",
        "8007,34,V,X", "8008,12,V,N", "8009,50,V,X", "8010,30,V,X", "8011,12,V,N", "8012,20,V,X",
        "8013,25,V,X", "8017,18,F,N", "8018,18,F,N", "8019,10,V,N", "8020,25,V,X", "8026,18,F,N",
        "8110,70,V,X", "8111,4,F,N", "8112,70,V,X", "8200,70,V,X",
    };

    /// <summary>
    /// GS1 AI encodable character set 82.
    /// </summary>
    const string CharacterSet82 = "!\"%&'()*+,-./0123456789:;<=>?ABCDEFGHIJKLMNOPQRSTUVWXYZ_abcdefghijklmnopqrstuvwxyz";

    static readonly Dictionary<string, string[]> AiTable = BuildAiTable();

    Gs1AiTextFormat _theGs1TextFormat = Gs1AiTextFormat.Parentheses;

    public override SymbologyInfo SymbologyInfo => new SymbologyInfo(
        new List<string>
        {
            "GS1-128",
            "Valid Characters:|Application identifiers and their data",
            "Number of Characters:|Variable",
            "Check Digit:|Modulo 103, added automatically and not shown",
            "Enter the AIs without parentheses, e.g. 0112345678901231.",
            "End data of variable length with ^F1 when another AI follows.",
        }
    );

    public override string DefaultBarcode => "0100000000000000";

    public Gs1AiTextFormat TheGs1TextFormat
    {
        get => _theGs1TextFormat;
        set
        {
            _theGs1TextFormat = value;
            RedrawBarcodeObject();
        }
    }

    public Gs1128(ABarcodeObject bc) : base(bc) { }

    Gs1128(Gs1128 copyFrom, ABarcodeObject bc) : base(copyFrom, bc)
    {
        _theGs1TextFormat = copyFrom._theGs1TextFormat;
    }

    public Gs1128(DbSerializeItemProperties info) : base(info)
    {
        _theGs1TextFormat = info.GetEnum(nameof(TheGs1TextFormat), Gs1AiTextFormat.Parentheses);
    }

    public override ASymbologyBase DeepCopy(ABarcodeObject bc) => new Gs1128(this, bc);

    public override void DbSerialize(DbSerializeItemProperties info)
    {
        base.DbSerialize(info);
        info.AddValue(nameof(TheGs1TextFormat), TheGs1TextFormat);
    }

    public override bool CheckValid() => ElementStrings() != null && Encode(DataWithFnc1()) != null;

    /// <summary>
    /// Sets the human-readable text in the chosen format.
    /// </summary>
    protected override void FixBarcodeData()
    {
        var text = new StringBuilder();
        foreach (var (ai, data) in ElementStrings())
        {
            switch (TheGs1TextFormat)
            {
                case Gs1AiTextFormat.Parentheses:
                    text.Append('(').Append(ai).Append(')').Append(data);
                    break;
                case Gs1AiTextFormat.ParenthesesAndSpaces:
                    if (text.Length > 0) text.Append(' ');
                    text.Append('(').Append(ai).Append(") ").Append(data);
                    break;
                default:
                    text.Append(ai).Append(data);
                    break;
            }
        }
        TheBarcodeData.SetTheIntsWithCheckDigits(TheBarcodeData.InputText, text.ToString());
    }

    protected override string BuildPattern() => PatternOf(Encode(DataWithFnc1()));

    /// <summary>
    /// The data with FNC1 in first position (once, whether or not the user typed it).
    /// </summary>
    List<int> DataWithFnc1()
    {
        var ints = new List<int>(TheBarcodeData.TheInts);
        if (ints.Count == 0 || ints[0] != BarcodeData.SpecialCharF1) ints.Insert(0, BarcodeData.SpecialCharF1);
        return ints;
    }

    /// <summary>
    /// Splits the data into (AI, data) pairs, or null when it is not a valid sequence of known AIs:
    /// each AI's data must have its length and character set, variable-length data must be ended by
    /// FNC1 unless it is last, and FNC1 may not end the data.
    /// </summary>
    List<(string ai, string data)> ElementStrings()
    {
        var ints = DataWithFnc1();
        var ret = new List<(string, string)>();
        int i = 1;
        if (i >= ints.Count) return null;
        while (i < ints.Count)
        {
            string ai = null;
            for (int len = 2; len <= 4 && ai == null; len++)
            {
                var candidate = DigitsAt(ints, i, len);
                if (candidate != null && AiTable.ContainsKey(candidate)) ai = candidate;
            }
            if (ai == null) return null;
            i += ai.Length;

            var rule = AiTable[ai];
            int length = int.Parse(rule[0]);
            bool isFixed = rule[1] == "F";
            string allowed = rule[2] == "N" ? "0123456789" : CharacterSet82;

            var data = new StringBuilder();
            while (i < ints.Count && ints[i] != BarcodeData.SpecialCharF1 && (!isFixed || data.Length < length))
            {
                if (allowed.IndexOf((char)ints[i]) < 0) return null;
                data.Append((char)ints[i]);
                i++;
            }
            if (data.Length == 0 || data.Length > length || (isFixed && data.Length != length)) return null;
            ret.Add((ai, data.ToString()));

            // A separator must be followed by another element string.
            if (i < ints.Count && ints[i] == BarcodeData.SpecialCharF1)
            {
                i++;
                if (i == ints.Count) return null;
            }
        }
        return ret;
    }

    static string DigitsAt(List<int> ints, int i, int len)
    {
        if (i + len > ints.Count) return null;
        var sb = new StringBuilder();
        for (int j = i; j < i + len; j++)
        {
            if (ints[j] < '0' || ints[j] > '9') return null;
            sb.Append((char)ints[j]);
        }
        return sb.ToString();
    }

    /// <summary>
    /// AI → { length, "F" or "V", "N" or "X" }.
    /// </summary>
    static Dictionary<string, string[]> BuildAiTable()
    {
        var table = new Dictionary<string, string[]>();
        foreach (var line in CommonAis)
        {
            var parts = line.Split(',');
            table[parts[0]] = new[] { parts[1], parts[2], parts[3] };
        }
        // Trade measures 310n-316n, 320n-337n, 340n-357n and 360n-369n (n = decimal places): six
        // digits; amounts 390n-393n and 394n-395n.
        int[,] ranges = { { 310, 316 }, { 320, 337 }, { 340, 357 }, { 360, 369 } };
        for (int r = 0; r < ranges.GetLength(0); r++)
            for (int p = ranges[r, 0]; p <= ranges[r, 1]; p++)
                for (int n = 0; n <= 9; n++)
                    table[p.ToString() + n] = new[] { "6", "F", "N" };
        for (int n = 0; n <= 9; n++)
        {
            table["390" + n] = new[] { "15", "V", "N" };
            table["391" + n] = new[] { "18", "V", "N" };
            table["392" + n] = new[] { "15", "V", "N" };
            table["393" + n] = new[] { "18", "V", "N" };
            table["394" + n] = new[] { "4", "F", "N" };
            table["395" + n] = new[] { "6", "F", "N" };
        }
        return table;
    }
}
