using System.Collections.Generic;
using System.Text;

namespace SynoDor;

/// <summary>
/// Code 128: 107 symbol characters of three bars and three spaces (11 modules; the stop 13 with
/// its termination bar), in code sets A (control characters and upper case), B (printable ASCII)
/// and C (digit pairs). A mandatory modulo 103 check character, not shown, precedes the stop.
/// ^F1-^F4 in the data are the function characters FNC1-FNC4; characters 128-255 are written with
/// FNC4. With TheSubset Auto the code sets follow the rules of ISO/IEC 15417 Annex E; a forced
/// subset makes data it cannot hold invalid.
/// </summary>
internal class Code128 : AMultiWidthSymbologyBase
{
    /// <summary>
    /// Element widths of the symbol character values 0-105, and the stop (106).
    /// </summary>
    static readonly string[] Patterns =
    {
        "212222", "222122", "222221", "121223", "121322", "131222", "122213", "122312", "132212", "221213", // 0-9
        "221312", "231212", "112232", "122132", "122231", "113222", "123122", "123221", "223211", "221132", // 10-19
        "221231", "213212", "223112", "312131", "311222", "321122", "321221", "312212", "322112", "322211", // 20-29
        "212123", "212321", "232121", "111323", "131123", "131321", "112313", "132113", "132311", "211313", // 30-39
        "231113", "231311", "112133", "112331", "132131", "113123", "113321", "133121", "313121", "211331", // 40-49
        "231131", "213113", "213311", "213131", "311123", "311321", "331121", "312113", "312311", "332111", // 50-59
        "314111", "221411", "431111", "111224", "111422", "121124", "121421", "141122", "141221", "112214", // 60-69
        "112412", "122114", "122411", "142112", "142211", "241211", "221114", "413111", "241112", "134111", // 70-79
        "111242", "121142", "121241", "114212", "124112", "124211", "411212", "421112", "421211", "212141", // 80-89
        "214121", "412121", "111143", "111341", "131141", "114113", "114311", "411113", "411311", "113141", // 90-99
        "114131", "311141", "411131", "211412", "211214", "211232", "2331112",                              // 100-106
    };

    const int Fnc3 = 96;
    const int Fnc2 = 97;
    const int Shift = 98;
    const int CodeC = 99;
    const int CodeB = 100;
    const int CodeA = 101;
    const int Fnc1 = 102;
    const int StartA = 103;
    const int StartB = 104;
    const int StartC = 105;
    const int Stop = 106;

    /// <summary>
    /// Code sets, named by their start character.
    /// </summary>
    const int SetA = StartA;
    const int SetB = StartB;
    const int SetC = StartC;

    Code128Subset _theSubset = Code128Subset.Auto;

    public override SymbologyInfo SymbologyInfo => new SymbologyInfo(
        new List<string>
        {
            "Code 128",
            "Valid Characters:|ASCII 0-255 and ^F1-^F4",
            "Number of Characters:|Variable",
            "Check Digit:|Modulo 103, added automatically and not shown",
            "Control and extended characters can be entered as ^000 to ^255.",
            "Subset A holds control characters, upper case and digits; B printable ASCII; C digit pairs only.",
        }
    );

    public Code128Subset TheSubset
    {
        get => _theSubset;
        set
        {
            _theSubset = value;
            RedrawBarcodeObject();
        }
    }

    public Code128(ABarcodeObject bc) : base(bc) { }

    protected Code128(Code128 copyFrom, ABarcodeObject bc) : base(copyFrom, bc)
    {
        _theSubset = copyFrom._theSubset;
    }

    public Code128(DbSerializeItemProperties info) : base(info)
    {
        _theSubset = info.GetEnum(nameof(TheSubset), Code128Subset.Auto);
    }

    public override ASymbologyBase DeepCopy(ABarcodeObject bc) => new Code128(this, bc);

    public override void DbSerialize(DbSerializeItemProperties info)
    {
        base.DbSerialize(info);
        info.AddValue(nameof(TheSubset), TheSubset);
    }

    public override bool CheckValid() => Encode(TheBarcodeData.TheInts) != null;

    protected override string BuildPattern() => PatternOf(Encode(TheBarcodeData.TheInts));

    /// <summary>
    /// The pattern of the symbol character values (start character first), with the check
    /// character and the stop added. The check character is the start value plus each following
    /// value times its position, modulo 103.
    /// </summary>
    protected static string PatternOf(List<int> values)
    {
        int sum = values[0];
        for (int i = 1; i < values.Count; i++) sum += i * values[i];

        var pat = new StringBuilder();
        foreach (var v in values) pat.Append(Patterns[v]);
        pat.Append(Patterns[sum % 103]);
        pat.Append(Patterns[Stop]);
        return pat.ToString();
    }

    /// <summary>
    /// The symbol character values for the data in the code sets TheSubset asks for, start
    /// character first; null when the data is empty or cannot be encoded.
    /// </summary>
    protected List<int> Encode(IList<int> data)
    {
        if (data.Count == 0) return null;
        foreach (var c in data)
        {
            if (c < 0 || (c > 255 && !IsFunction(c))) return null;
        }

        switch (TheSubset)
        {
            case Code128Subset.SubsetA:
                return EncodeInOneSet(data, SetA);
            case Code128Subset.SubsetB:
                return EncodeInOneSet(data, SetB);
            case Code128Subset.SubsetC:
                return EncodeInOneSet(data, SetC);
            default:
                return EncodeAuto(data);
        }
    }

    static List<int> EncodeInOneSet(IList<int> data, int set)
    {
        var values = new List<int> { set };
        for (int i = 0; i < data.Count; i++)
        {
            int c = data[i];
            if (set == SetC)
            {
                if (c == BarcodeData.SpecialCharF1)
                    values.Add(Fnc1);
                else if (CountDigits(data, i) >= 2)
                    values.Add(DigitPair(data, i++));
                else
                    return null;
            }
            else if (IsFunction(c))
            {
                values.Add(FunctionValue(c, set));
            }
            else
            {
                if (!FitsSet(Base(c), set)) return null;
                if (c > 127) values.Add(FunctionValue(BarcodeData.SpecialCharF4, set));
                values.Add(CharValue(Base(c), set));
            }
        }
        return values;
    }

    /// <summary>
    /// ISO/IEC 15417 Annex E: start in C for two digits or four and more leading digits, else A when
    /// a control character comes before any lower case, else B; change to C for four and more
    /// digits (after the first of an odd run); leave C for A or B by the same look-ahead; between A
    /// and B, shift for a single character and latch otherwise.
    /// </summary>
    static List<int> EncodeAuto(IList<int> data)
    {
        // A leading FNC1 (GS1) does not decide the start character.
        int first = 0;
        while (first < data.Count && data[first] == BarcodeData.SpecialCharF1) first++;
        int leadingDigits = CountDigits(data, first);

        int set;
        if (leadingDigits >= 4 || (leadingDigits == 2 && first + 2 == data.Count))
            set = SetC;
        else
            set = ChooseAOrB(data, first);
        var values = new List<int> { set };

        int i = 0;
        while (i < data.Count)
        {
            int c = data[i];
            if (set == SetC)
            {
                if (c == BarcodeData.SpecialCharF1)
                {
                    values.Add(Fnc1);
                    i++;
                }
                else if (CountDigits(data, i) >= 2)
                {
                    values.Add(DigitPair(data, i));
                    i += 2;
                }
                else
                {
                    set = ChooseAOrB(data, i);
                    values.Add(set == SetA ? CodeA : CodeB);
                }
                continue;
            }

            int digits = CountDigits(data, i);
            if (digits >= 4)
            {
                // An odd run leaves its first digit in A or B.
                if (digits % 2 == 1)
                {
                    values.Add(CharValue(c, set));
                    i++;
                }
                values.Add(CodeC);
                set = SetC;
                continue;
            }

            if (IsFunction(c))
            {
                values.Add(FunctionValue(c, set));
                i++;
                continue;
            }

            int b = Base(c);
            if (!FitsSet(b, set))
            {
                int other = set == SetA ? SetB : SetA;
                // A single character between others of this set is shifted; characters 128-255
                // always latch, so FNC4 and the character stay in one set.
                if (c <= 127 && NextOfEitherSet(data, i + 1) == set)
                {
                    values.Add(Shift);
                    values.Add(CharValue(b, other));
                    i++;
                    continue;
                }
                values.Add(other == SetA ? CodeA : CodeB);
                set = other;
            }
            if (c > 127) values.Add(FunctionValue(BarcodeData.SpecialCharF4, set));
            values.Add(CharValue(b, set));
            i++;
        }
        return values;
    }

    /// <summary>
    /// A when a control character comes before any lower case character from position i on, else B.
    /// </summary>
    static int ChooseAOrB(IList<int> data, int i) => NextOfEitherSet(data, i) == SetA ? SetA : SetB;

    /// <summary>
    /// The set (A or B) of the first character from position i on that only one of them holds,
    /// or 0 when there is none.
    /// </summary>
    static int NextOfEitherSet(IList<int> data, int i)
    {
        for (; i < data.Count; i++)
        {
            if (IsFunction(data[i])) continue;
            int b = Base(data[i]);
            if (b < 32) return SetA;
            if (b >= 96) return SetB;
        }
        return 0;
    }

    static int CountDigits(IList<int> data, int i)
    {
        int n = 0;
        while (i + n < data.Count && data[i + n] >= '0' && data[i + n] <= '9') n++;
        return n;
    }

    static int DigitPair(IList<int> data, int i) => (data[i] - '0') * 10 + (data[i + 1] - '0');

    static bool IsFunction(int c) => c >= BarcodeData.SpecialCharF1 && c <= BarcodeData.SpecialCharF4;

    /// <summary>
    /// Characters 128-255 are written as FNC4 followed by the character 128 lower.
    /// </summary>
    static int Base(int c) => c > 127 ? c - 128 : c;

    static bool FitsSet(int b, int set) => set == SetA ? b < 96 : b >= 32;

    static int CharValue(int b, int set) => set == SetA && b < 32 ? b + 64 : b - 32;

    static int FunctionValue(int c, int set)
    {
        switch (c)
        {
            case BarcodeData.SpecialCharF1:
                return Fnc1;
            case BarcodeData.SpecialCharF2:
                return Fnc2;
            case BarcodeData.SpecialCharF3:
                return Fnc3;
            default:
                // FNC4 has the value of the other set's code character.
                return set == SetA ? CodeA : CodeB;
        }
    }
}
