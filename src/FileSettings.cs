/*
 * Gives typed access to one DbSerializeItemProperties bag of the print and grid settings saved
 * with a document. Each property uses its own name as key. Serializer writes the bag as name/value
 * rows of the filesettings table and fills it back with AddValue. Enum getters pass a default to
 * GetEnum, e.g. SingleLabel for PrintLabelSelection.
 */
#region
using System.Collections.Generic;
using SynoDor.Serialization;
#endregion

namespace SynoDor
{
    internal class FileSettings
    {
        private readonly DbSerializeItemProperties _settings = new(0);
        /// <summary>
        /// The serializer saves and fills this same instance, so there is no separate copy of the
        /// settings.
        /// </summary>
        public DbSerializeItemProperties GetSettings() => _settings;

        public string PrintQuantityColumn
        {
            get => _settings.GetString("PrintQuantityColumn");
            set => _settings.AddValue("PrintQuantityColumn", value);
        }

        public LabelSelection PrintLabelSelection
        {
            get => _settings.GetEnum("PrintLabelSelection", LabelSelection.SingleLabel);
            set => _settings.AddValue("PrintLabelSelection", value);
        }

        public LabelSelection PrintMergeSelection
        {
            get => _settings.GetEnum("PrintMergeSelection", LabelSelection.MergeLabelsSelected);
            set => _settings.AddValue("PrintMergeSelection", value);
        }

        public PrintDirection PrintDirectionSelection

        {
            get => _settings.GetEnum("PrintDirectionSelection", PrintDirection.RightThenDown);
            set => _settings.AddValue("PrintDirectionSelection", value);
        }

        public MergePrintQuantity PrintMergeQuantitySelection

        {
            get => _settings.GetEnum("PrintMergeQuantitySelection", MergePrintQuantity.Specify);
            set => _settings.AddValue("PrintMergeQuantitySelection", value);
        }

        public List<double> DataTableColumnSizes
        {
            // Each get builds a new list, so changing the returned list alters nothing until it is
            // assigned back. Document assigns it before each save.
            get => new List<double>(_settings.GetDoubleArray("DataTableColumnSizes"));
            set => _settings.AddValue("DataTableColumnSizes", value);
        }

        public List<int> DataTableColumnVisibilities
        {
            get => new List<int>(_settings.GetIntArray("DataTableColumnVisibilities"));
            set => _settings.AddValue("DataTableColumnVisibilities", value);
        }
    }
}
