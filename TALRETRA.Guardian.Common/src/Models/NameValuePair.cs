/*
 * A mutable pair of a string name and a string value, built either empty or from both values at
 * once.
 */
namespace TALRETRA.Guardian.Common.Models
{
    public class NameValuePair
    {
        public NameValuePair()
        {

        }

        public NameValuePair(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; set; }
        public string Value { get; set; }
    }
}
