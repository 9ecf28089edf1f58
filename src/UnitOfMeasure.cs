namespace SynoDor;

/// <summary>
/// The unit of a label layout's sizes. Saved as an int in documents.
/// </summary>
internal enum UnitOfMeasure
{
    Inch = 0,
}
