namespace SynoDor;

/// <summary>
/// The file format of an export.
/// </summary>
internal enum PrintOutputType
{
    ExportToPdf,
    ExportToXps,
}
