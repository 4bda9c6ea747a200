/*
 * One menu filter toggle: its current Value beside its InitialValue, its labels, parent name and
 * color, and whether the current data contains it.
 */
namespace TALRETRA.Guardian.Common.Models
{
    public class MenuFilterModel
    {
        public bool Value { get; set; }

        public bool InitialValue { get; set; }

        public string Title { get; set; }

        public string ParentName { get; set; }

        public string FilterColor { get; set; }

        public string DisplayName { get; set; }

        public bool IsPresentInCurrentData { get; set; }
    }
}
