namespace SynoDor;

/// <summary>
/// Whether a text is being edited in place.
/// </summary>
internal enum TextEditMode
{
    ReadOnly = 0,
    Editing = 1,
}
