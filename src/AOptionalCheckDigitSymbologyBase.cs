namespace SynoDor;

/// <summary>
/// Base of the linear symbologies whose check digit is optional and may be shown in the text
/// (Code 39, Interleaved 2 of 5, Standard 2 of 5): both options, their copy and their
/// serialization. The setters rebuild the barcode, as the undos only assign them.
/// </summary>
internal abstract class AOptionalCheckDigitSymbologyBase : AMultiWidthSymbologyBase
{
    bool _addOptionalCheckDigit;
    bool _showCheckDigitInText;

    public bool AddOptionalCheckDigit
    {
        get => _addOptionalCheckDigit;
        set
        {
            _addOptionalCheckDigit = value;
            RedrawBarcodeObject();
        }
    }

    public bool ShowCheckDigitInText
    {
        get => _showCheckDigitInText;
        set
        {
            _showCheckDigitInText = value;
            RedrawBarcodeObject();
        }
    }

    protected AOptionalCheckDigitSymbologyBase(ABarcodeObject bc) : base(bc) { }

    protected AOptionalCheckDigitSymbologyBase(AOptionalCheckDigitSymbologyBase copyFrom, ABarcodeObject bc) : base(copyFrom, bc)
    {
        _addOptionalCheckDigit = copyFrom._addOptionalCheckDigit;
        _showCheckDigitInText = copyFrom._showCheckDigitInText;
    }

    /// <summary>
    /// Runs before the owner is set, so the fields are written, not the redrawing setters.
    /// </summary>
    protected AOptionalCheckDigitSymbologyBase(DbSerializeItemProperties info) : base(info)
    {
        if (info.Exists(nameof(AddOptionalCheckDigit)))
            _addOptionalCheckDigit = info.GetBoolean(nameof(AddOptionalCheckDigit));
        if (info.Exists(nameof(ShowCheckDigitInText)))
            _showCheckDigitInText = info.GetBoolean(nameof(ShowCheckDigitInText));
    }

    public override void DbSerialize(DbSerializeItemProperties info)
    {
        base.DbSerialize(info);
        info.AddValue(nameof(AddOptionalCheckDigit), AddOptionalCheckDigit);
        info.AddValue(nameof(ShowCheckDigitInText), ShowCheckDigitInText);
    }
}
