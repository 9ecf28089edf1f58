/*
 * Holds a set of independent boolean flags that describe the current canvas selection and the
 * kinds of objects it contains. Its name marks it as the input for deciding which buttons are
 * enabled. Being a struct, it is copied on every assignment, so changing a copy leaves the
 * original flags untouched.
 */
namespace SynoDor
{
    internal struct EnabledButtonConditions
    {
        #region Properties

        public bool HasFontProperties { get; set; }

        public bool HasTextObject { get; set; }

        public bool HasBarcodeObject { get; set; }

        public bool HasAShapeObject { get; set; }

        public bool HasLine { get; set; }

        public bool OneOrMoreSelected { get; set; }

        public bool TwoOrMoreSelected { get; set; }

        /// <summary>
        /// True when at least one object is selected but not every object on the canvas is.
        /// </summary>
        public bool OneOrMoreSelectedButFewerSelectedThanTotalCanvasObjects { get; set; }


        /// <summary>
        /// One flag per barcode symbology, each naming a specific barcode type that may be present.
        /// </summary>
        public bool HasBarcodeObjectCode11 { get; set; }
        public bool HasBarcodeObjectCode93 { get; set; }
        public bool HasBarcodeObjectCode128 { get; set; }
        public bool HasBarcodeObjectGs1128 { get; set; }
        public bool HasBarcodeObjectCode39 { get; set; }
        public bool HasBarcodeObjectCode39Extended { get; set; }
        public bool HasBarcodeObjectCodabar { get; set; }
        public bool HasBarcodeObjectInterleaved2Of5 { get; set; }
        public bool HasBarcodeObjectStandard2Of5 { get; set; }
        public bool HasBarcodeObjectMsiPlessey { get; set; }
        public bool HasBarcodeObjectUpcA { get; set; }
        public bool HasBarcodeObjectUpcE { get; set; }
        public bool HasBarcodeObjectEan13 { get; set; }
        public bool HasBarcodeObjectEan8 { get; set; }
        public bool HasBarcodeObjectQrCode { get; set; }
        public bool HasBarcodeObjectDataMatrix { get; set; }


        #endregion
    }
}
