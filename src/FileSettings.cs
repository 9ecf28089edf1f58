#region
using System.Collections.Generic;
using SynoDor.Serialization;
#endregion

namespace SynoDor
{
    /// <summary>
    /// Per-file print and grid settings, kept as name/value pairs in one property bag so they can
    /// be written to the filesettings table as rows.
    /// </summary>
    internal class FileSettings
    {
        private readonly DbSerializeItemProperties _allProgramSettings = new(0);
        public DbSerializeItemProperties GetSettings() => _allProgramSettings;

        public string PrintQuantityColumn
        {
            get => _allProgramSettings.GetString("PrintQuantityColumn");
            set => _allProgramSettings.AddValue("PrintQuantityColumn", value);
        }

        public LabelSelection PrintLabelSelection
        {
            // When a key is missing, each getter falls back to the default named in its call, so
            // files saved before a setting existed still load.
            get => _allProgramSettings.GetEnum("PrintLabelSelection", LabelSelection.SingleLabel);
            set => _allProgramSettings.AddValue("PrintLabelSelection", value);
        }

        public LabelSelection PrintMergeSelection
        {
            get => _allProgramSettings.GetEnum("PrintMergeSelection", LabelSelection.MergeLabelsSelected);
            set => _allProgramSettings.AddValue("PrintMergeSelection", value);
        }

        public PrintDirection PrintDirectionSelection

        {
            get => _allProgramSettings.GetEnum("PrintDirectionSelection", PrintDirection.RightThenDown);
            set => _allProgramSettings.AddValue("PrintDirectionSelection", value);
        }

        public MergePrintQuantity PrintMergeQuantitySelection

        {
            get => _allProgramSettings.GetEnum("PrintMergeQuantitySelection", MergePrintQuantity.Specify);
            set => _allProgramSettings.AddValue("PrintMergeQuantitySelection", value);
        }

        public List<double> DataTableColumnSizes
        {
            // Each read returns a new list, so changing the returned list does not change the
            // stored setting until it is assigned back.
            get => new List<double>(_allProgramSettings.GetDoubleArray("DataTableColumnSizes"));
            set => _allProgramSettings.AddValue("DataTableColumnSizes", value);
        }

        public List<int> DataTableColumnVisibilities
        {
            get => new List<int>(_allProgramSettings.GetIntArray("DataTableColumnVisibilities"));
            set => _allProgramSettings.AddValue("DataTableColumnVisibilities", value);
        }
    }
}
