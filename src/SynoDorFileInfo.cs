/*
 * Carries one document's parts between Serializer.LoadFile and Document; NewFileContinue fills
 * only the layout and settings.
 */
#region
using System.Collections.Generic;
using System.Data;
#endregion

namespace SynoDor
{
    internal class SynoDorFileInfo
    {
        public List<ACanvasObject> CanvasObjects { get; set; }
        public LabelLayout LabelLayout { get; set; }
        public DataTable DataTable { get; set; }
        public FileSettings FileSettings { get; set; }
    }
}
