namespace SynoDor;

/// <summary>
/// How the application identifiers of a GS1-128 barcode are shown in its text. Saved as an int in documents: never reorder.
/// </summary>
internal enum Gs1AiTextFormat
{
    None = 0,
    Parentheses = 1,
    ParenthesesAndSpaces = 2,
}
