/*
 * Builds canvas objects and barcode symbologies, either new with default settings for the drawing
 * canvas or rebuilt from stored DbSerializeItemProperties. Canvas requests for a barcode go on to
 * CreateBarcodeObject, which sorts symbologies into linear, UPC/EAN and two-dimensional barcode
 * objects. CreateSymbology builds the ASymbologyBase subclass for one symbology, either tied to an
 * owning ABarcodeObject or from stored properties. Both stored-data readers for barcodes take the
 * symbology from the key "TheSymbology", with Code128 as the fallback, so a saved barcode object
 * and its symbology are read from the same key.
 */
using SynoDor.DataMatrix;
using SynoDor.QrCode;
using SynoDor.Serialization;
using System;
using System.ComponentModel;

namespace SynoDor;

/// <summary>
/// Does not keep any state. Be careful of circular references!
/// </summary>
internal static class Factory
{
    #region Create ACanvasObject
    /// <summary>
    /// This is the create method that will be used for the
    /// drawing canvas window.
    /// </summary>
    public static ACanvasObject? CreateACanvasObject(CanvasObjectType? objectType, string tempFolderPath)
    {
        // A null objectType matches no case and ends at the NotImplementedException below, as does
        // any value not listed here.
        switch (objectType)
        {
            case CanvasObjectType.Text:
                return new MultiLineTextObject();

            case CanvasObjectType.Rectangle:
                return new RectangleObject();

            case CanvasObjectType.RoundedRectangle:
                return new RoundedRectangleObject();

            case CanvasObjectType.Ellipse:
                return new EllipseObject();

            case CanvasObjectType.Line:
                return new LineObject();

            case CanvasObjectType.Barcode:
                // New canvas barcodes start as Code128, with the defaults that CreateBarcodeObject
                // gives.
                return CreateBarcodeObject(Symbology.Code128);

            case CanvasObjectType.Picture:
                // Only the picture object receives the temp folder path; the other types ignore
                // it.
                return new PictureObject(tempFolderPath);
        }

        throw new NotImplementedException("Factory.CreateACanvasObject()");
    }

    /// <summary>
    /// This is the deserialization create method 
    /// </summary>
    public static ACanvasObject CreateACanvasObject(DbSerializeItemProperties info, string tempFolderPath)
    {
        // The stored "CanvasObjectType" key picks the class, with Text passed to GetEnum as the
        // fallback; a barcode's symbology is read separately in CreateBarcodeObject(info).
        var type = info.GetEnum("CanvasObjectType", CanvasObjectType.Text);
        // The try covers the constructors and the switch's own default case. An unknown type, a
        // failing constructor and an InvalidEnumArgumentException from CreateBarcodeObject(info)
        // all end in the catch below.
        try
        {
            switch (type)
            {
                case CanvasObjectType.Text:
                    return new MultiLineTextObject(info);

                case CanvasObjectType.Rectangle:
                    return new RectangleObject(info);

                case CanvasObjectType.RoundedRectangle:
                    return new RoundedRectangleObject(info);

                case CanvasObjectType.Ellipse:
                    return new EllipseObject(info);

                case CanvasObjectType.Line:
                    return new LineObject(info);

                case CanvasObjectType.Picture:
                    return new PictureObject(info, tempFolderPath);

                case CanvasObjectType.Barcode:
                    return CreateBarcodeObject(info);
                default:
                    throw new NotImplementedException("Factory.CreateACanvasObject()");
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("Exception: " + e.Message);
            // On any failure the message goes to the console and null is returned even though the
            // return type is non-nullable, so callers loading saved data must check the result for
            // null.
            return null!;
        }
    }
    #endregion Create ACanvasObject

    #region CreateBarcodeObject
    /// <summary>
    /// This is used by the drawing canvas.
    /// Returns an ABarcode object of the appropiate type.
    /// Has sensible default settings for everything
    /// </summary>
    public static ACanvasObject CreateBarcodeObject(Symbology symbology)
    {
        // Ten linear symbologies map to NormalBarcodeObject, QrCode and DataMatrix to
        // TwoDBarcodeObject, and UpcA, UpcE, Ean13 and Ean8 to UpcEanBarcodeObject. For example,
        // Symbology.Ean8 yields a UpcEanBarcodeObject whose TheSymbology is Ean8.
        switch (symbology)
        {
            case Symbology.Codabar:
            case Symbology.Code11:
            case Symbology.Code39:
            case Symbology.Code39Extended:
            case Symbology.Code93:
            case Symbology.Code128:
            case Symbology.Gs1128:
            case Symbology.Interleaved2Of5:
            case Symbology.MsiPlessey:
            case Symbology.Standard2Of5:
                return
                    new NormalBarcodeObject(symbology) {TheSymbology = symbology};
            case Symbology.QrCode:
            case Symbology.DataMatrix:
                return new TwoDBarcodeObject(symbology) { TheSymbology = symbology };
            case Symbology.UpcA:
            case Symbology.UpcE:
            case Symbology.Ean13:
            case Symbology.Ean8:
                return new UpcEanBarcodeObject(symbology) { TheSymbology = symbology };
            default:
                throw new InvalidEnumArgumentException();
        }
    }

    /// <summary>
    /// This is for the deserialization create 
    /// </summary>
    private static ACanvasObject CreateBarcodeObject(DbSerializeItemProperties info)
    {
        // The grouping below has to match CreateBarcodeObject(Symbology) so that a saved barcode
        // comes back as the same class.
        var type = info.GetEnum("TheSymbology", Symbology.Code128);
        switch (type)
        {
            case Symbology.Codabar:
            case Symbology.Code11:
            case Symbology.Code39:
            case Symbology.Code39Extended:
            case Symbology.Code93:
            case Symbology.Code128:
            case Symbology.Gs1128:
            case Symbology.Interleaved2Of5:
            case Symbology.MsiPlessey:
            case Symbology.Standard2Of5:
                return new NormalBarcodeObject(info);
            case Symbology.QrCode:
            case Symbology.DataMatrix:
                return new TwoDBarcodeObject(info);
            case Symbology.UpcA:
            case Symbology.UpcE:
            case Symbology.Ean13:
            case Symbology.Ean8:
                return new UpcEanBarcodeObject(info);
            default:
                // This is thrown inside the try of CreateACanvasObject(info), where it becomes a
                // null return.
                throw new InvalidEnumArgumentException("Symbology");
        }
    }
    #endregion CreateBarcodeObject

    #region CreateSymbology
    /// <summary>
    /// Builds any symbology, the linear ones and the 2D symbologies QrCode and DataMatrix.
    /// </summary>
    public static ASymbologyBase CreateSymbology(DbSerializeItemProperties info)
    {
        // Each of the sixteen listed values gets its own class. QrCode and DataMatrix are
        // qualified because inside SynoDor those names also resolve to namespaces.
        var type = info.GetEnum("TheSymbology", Symbology.Code128);
        return type switch
        {
            Symbology.Codabar => new Codabar(info),
            Symbology.Code11 => new Code11(info),
            Symbology.Code39 => new Code39(info),
            Symbology.Code39Extended => new Code39Extended(info),
            Symbology.Code93 => new Code93(info),
            Symbology.Code128 => new Code128(info),
            Symbology.Gs1128 => new Gs1128(info),
            Symbology.Interleaved2Of5 => new Interleaved2Of5(info),
            Symbology.MsiPlessey => new MsiPlessey(info),
            Symbology.Standard2Of5 => new Standard2Of5(info),
            Symbology.UpcA => new UpcA(info),
            Symbology.UpcE => new UpcE(info),
            Symbology.Ean13 => new Ean13(info),
            Symbology.Ean8 => new Ean8(info),
            Symbology.QrCode => new QrCode.QrCode(info),
            Symbology.DataMatrix => new DataMatrix.DataMatrix(info),
            _ => throw new ArgumentOutOfRangeException()
        };
    }

    /// <summary>
    /// This does not set all default or initial variables. 
    /// </summary>
    public static ASymbologyBase CreateSymbology(Symbology symbology, ABarcodeObject bc)
    {
        // This uses the same mapping as CreateSymbology(info), but the symbology is tied to bc.
        // Here an unlisted value throws InvalidEnumArgumentException, where the stored-data
        // overload throws ArgumentOutOfRangeException.
        switch (symbology)
        {
            case Symbology.Code39:
                return new Code39(bc);
            case Symbology.Code39Extended:
                return new Code39Extended(bc);
            case Symbology.Codabar:
                return new Codabar(bc);
            case Symbology.Code11:
                return new Code11(bc);
            case Symbology.MsiPlessey:
                return new MsiPlessey(bc);
            case Symbology.Interleaved2Of5:
                return new Interleaved2Of5(bc);
            case Symbology.Standard2Of5:
                return new Standard2Of5(bc);
            case Symbology.Code93:
                return new Code93(bc);
            case Symbology.Code128:
                return new Code128(bc);
            case Symbology.Gs1128:
                return new Gs1128(bc);
            case Symbology.UpcA:
                return new UpcA(bc);
            case Symbology.UpcE:
                return new UpcE(bc);
            case Symbology.Ean13:
                return new Ean13(bc);
            case Symbology.Ean8:
                return new Ean8(bc);
            case Symbology.QrCode:
                return new QrCode.QrCode(bc);
            case Symbology.DataMatrix:
                return new DataMatrix.DataMatrix(bc);
            default:
                throw new InvalidEnumArgumentException("Invalid barcode type");
        }
    }
    #endregion CreateSymbology
}
