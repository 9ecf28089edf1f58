namespace SynoDor;

/// <summary>
/// What to print: one label, a page, or merged records (label combo and merge combo). Saved as an int in documents: never reorder.
/// </summary>
internal enum LabelSelection
{
    SingleLabel = 0,
    PageOfLabels = 1,
    Merge = 2,
    MergeLabelsSelected = 3,
    MergeLabelsAll = 4,
    MergeLabelsSpecify = 5,
}
