/*
 * A generic picker entry that pairs a typed Value with its display Title.
 */
namespace TALRETRA.Guardian.Common.Models
{
    public class PickerItem<T>
    {
        public T Value { get; set; }

        public string Title { get; set; }
    }
}
