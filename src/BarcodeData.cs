using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using SynoDor.Serialization;

namespace SynoDor;

/// <summary>
///     This class holds a piece of text in dual forms: as an array of ints (using the ANSI character set) for
///     left-to-right display, and as a standard string for the Barcode images.  Since you can add a '^' and a
///     number 000-255 (e.g. ^040), we need the extra array for special characters.  As such, you can have non-printable
///     characters less than 32 or above 126 in the strings.
/// </summary>
internal class BarcodeData
{
    /// <summary>
    /// Function codes are kept above 255 so they can never collide with a ^000-^255 byte code.
    /// </summary>
    public const int SpecialCharF1 = 1001;
    public const int SpecialCharF2 = 1002;
    public const int SpecialCharF3 = 1003;
    public const int SpecialCharF4 = 1004;

    /// <summary>
    ///     Holds the raw characters typed into the TextBox, including the ^ codes.
    /// </summary>
    public string InputText { get; private set; }

    /// <summary>
    ///     Returns a string usable for QR codes, and for displaying in a barcode element.  Will only include readable
    ///     characters in the 32-126 range.
    /// </summary>
    public string DisplayText { get; private set; }

    /// <summary>
    ///     Character array with positional information that handles the special insert characters
    ///     like ^040, and ^F1 (Each one ends up being one array element).  Even binary characters
    ///     can be handled.
    ///     Note that this array is NOT zero-based, you need to add one to all positions in it.
    /// </summary>
    public List<int> TheInts { get; private set; }

    /// <summary>
    ///     Character array that has a user-specified check digit plugged in.
    ///     Note that this array is NOT zero-based, you need to add one to all positions in it.
    /// </summary>
    public List<int> TheIntsWithOptionalCheckDigit { get; private set; }

    /// <summary>
    ///     Copy constructor.
    /// </summary>
    public BarcodeData(BarcodeData copyFrom)
    {
        // TheIntsWithOptionalCheckDigit is not copied, so it is null on the copy until one of the
        // check-digit setters runs.
        TheInts = new List<int>(copyFrom.TheInts);
        DisplayText = copyFrom.DisplayText;
        InputText = copyFrom.InputText;
    }

    /// <summary>
    ///     Constructor from serialized value
    /// </summary>
    public BarcodeData(DbSerializeItemProperties info)
    {
        // Restores the stored arrays as they are, without re-parsing;
        // TheIntsWithOptionalCheckDigit stays null.
        TheInts = new List<int>(info.GetIntArray("BarcodeDataTheInts"));
        DisplayText = info.GetString("BarcodeDataDisplayText");
        InputText = info.GetString("BarcodeDataInputText");
    }

    /// <summary>
    ///     Serializes object.
    /// </summary>
    public void DbSerialize(DbSerializeItemProperties info)
    {
        // These keys must match those read by the serialized-value constructor.
        info.AddValue("BarcodeDataTheInts", TheInts);
        info.AddValue("BarcodeDataDisplayText", DisplayText);
        info.AddValue("BarcodeDataInputText", InputText);
    }

    /// <summary>
    ///     Default constructor.
    /// </summary>
    /// <param name="defaultBarcode">Text with proper ^ replacements.</param>
    public BarcodeData(string defaultBarcode)
    {
        Set(defaultBarcode, true);
    }

    private void Set(string input, bool updateInputText)
    {
        if (updateInputText) InputText = input;
        // TheInts is rebuilt from input even when InputText is kept, so the two can differ when
        // updateInputText is false.
        TheInts = ReplaceSpecialChars(input);
        DisplayText = GetReadableCharsOnly(TheInts);
    }

    public void SetTo(string theData, bool updateInputText = true)
    {
        Set(theData, updateInputText);
    }

    /// <summary>
    ///     Returns the character code at not zero-based position. Should be 1-255 with text and special chars included.
    /// </summary>
    public int GetAtAsInt(int position)
    {
        // The list is indexed directly; position is used as given and throws outside 0 to Count-1.
        return TheInts[position];
    }

    /// <summary>
    ///     Returns the character code at not zero-based position, as a char object
    /// </summary>
    public char GetAtAsChar(int position)
    {
        return (char)TheInts[position];
    }

    /// <summary>
    ///     Returns the character code at not zero-based position as a digit (characters other than 0-9 will return invalid data)
    /// </summary>
    public int GetAtAsDigit(int position)
    {
        // Subtracts the code of '0' (48), so '7' gives 7. Non-digits give values outside 0-9.
        return TheInts[position] - 48;
    }

    /// <summary>
    ///     Returns the length of this object.
    ///     Note that this is not the same as string.Length or list.Count, because it
    ///     handles special characters of the form ^000, ^F1, etc.
    /// </summary>
    public int GetLength()
    {
        return TheInts.Count;
    }

    /// <summary>
    ///     Set the TheIntsWithOptionalCheckDigit object, optionally appending a check digit to the input text.
    ///     Also sets the displayText property.
    /// </summary>
    public void SetTheIntsWithOptionalCheckDigit(bool addCheckDigit, char checkChar, bool showDigitInText)
    {
        if (addCheckDigit)
        {
            // The check text is appended to InputText, not to the current ints, so it must reflect
            // the latest SetTo with updateInputText true.
            TheIntsWithOptionalCheckDigit = ReplaceSpecialChars(InputText + checkChar);
            DisplayText = GetReadableCharsOnly(showDigitInText ? TheIntsWithOptionalCheckDigit : TheInts);
        }
        else
        {
            // When no check digit is added, TheIntsWithOptionalCheckDigit keeps its previous
            // value.
            DisplayText = GetReadableCharsOnly(TheInts);
        }
    }

    /// <summary>
    ///     Set the TheIntsWithOptionalCheckDigit object, optionally appending a check digit to the input text.
    ///     Also sets the displayText property.
    /// </summary>
    public void SetTheIntsWithOptionalCheckDigit(bool addCheckDigit, string checkChars, bool showDigitsInText)
    {
        if (addCheckDigit)
        {
            TheIntsWithOptionalCheckDigit = ReplaceSpecialChars(InputText + checkChars);
            DisplayText = GetReadableCharsOnly(showDigitsInText ? TheIntsWithOptionalCheckDigit : TheInts);
        }
        else
        {
            DisplayText = GetReadableCharsOnly(TheInts);
        }
    }

    /// <summary>
    ///     Set the TheIntsWithOptionalCheckDigit object, but don't add a check digit.
    ///     We use this code for the Magnifier chicken/egg case where we need to create the
    ///     embedded barcode's ints and text.
    /// </summary>
    public void SetTheIntsWithCheckDigits(string inputWithCheckDigits, string displayText)
    {
        // Display text is supplied by the caller and is not derived from the ints.
        TheIntsWithOptionalCheckDigit = ReplaceSpecialChars(inputWithCheckDigits);
        DisplayText = displayText;
    }

    /// <summary>
    ///     Converts a string to an array of number with positional knowledge for special characters,
    ///     like the '^' notation.
    /// </summary>
    private static List<int> ReplaceSpecialChars(string inputText)
    {
        var ans = new List<int>();

        // handles ^, ^000 to ^255, ^F1, ^F2, ^F3, ^F4
        var ms = Regex.Matches(inputText, @"\^\d\d\d|\^F1|\^F2|\^F3|\^F4|\^\^|.", RegexOptions.IgnoreCase);

        foreach (Match m in ms)
        {
            // Every match of the pattern is at least one character long, so this is a defensive
            // check only.
            if (string.IsNullOrEmpty(m.Value)) continue;

            // found a match, convert it to its character code or special value
            ans.Add(SpecialCharToInt(m.Value));
        }

        return ans;
    }

    /// <summary>
    ///     Converts a list to a string, returning only readable (32 to 126 ANSI) characters.
    /// </summary>
    private static string GetReadableCharsOnly(IEnumerable<int> input)
    {
        var sb = new StringBuilder();
        foreach (var v in input)
        {
            // restrict to readable string chars
            if (v >= 32 && v <= 126) sb.Append((char)v);
        }

        return sb.ToString();
    }

    /// <summary>
    ///     Converts a list of 1 or 4 chars to a number from 1-255 or named constant like
    ///     SpecialCharF1. Returns -1 if the special character can't be read.
    ///     Static because it doesn't change anything in the object, so no need to instantiate an object to use it.
    /// </summary>
    private static int SpecialCharToInt(string chars)
    {
        // Characters other than '^' map to their UTF-16 code, so text outside ANSI keeps its full
        // code value.
        if (chars[0] != '^') return chars[0]; // regular ANSI char

        // check out ^000 to ^255 and special characters
        int retAns = -1;
        switch (chars)
        {
            case "^":
            case "^^":
                retAns = '^';
                break;
            case "^F1":
            case "^f1":
                retAns = SpecialCharF1;
                break;
            case "^F2":
            case "^f2":
                retAns = SpecialCharF2;
                break;
            case "^F3":
            case "^f3":
                retAns = SpecialCharF3;
                break;
            case "^F4":
            case "^f4":
                retAns = SpecialCharF4;
                break;
            default:
                // Only three-digit codes reach here, so "^999" parses to 999 with no 0-255 range
                // check. The lone "^" is handled above.
                if (!int.TryParse(chars.Substring(1, 3), out retAns))
                    retAns = -1;
                break;
        }

        return retAns;
    }
}
