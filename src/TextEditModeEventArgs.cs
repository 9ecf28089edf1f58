using System;

namespace SynoDor;

/// <summary>
/// Event arguments class for an event that involves the edit text mode.
/// </summary>
internal class TextEditModeEventArgs : EventArgs
{
    /// <summary>
    /// The TextEditMode property.
    /// </summary>
    public TextEditMode TextEditMode { get; private set; }
     
    public TextEditModeEventArgs(TextEditMode editMode)
    {
        TextEditMode = editMode;
    }
}
