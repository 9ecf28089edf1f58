namespace SynoDor.Serialization;

/// <summary>
/// One named value of a saved object: text, or raw bytes.
/// </summary>
[Serializable]
internal class DbSerializeItem
{
    public string PropertyName { get; set; }
    public string PropertyValue { get; set; }
    public byte[] PropertyValueByteArray { get; set; }
}
