/*
 * Holds an attribution text fixed at construction.
 */
namespace TALRETRA.Guardian.Common.Models
{
    public class Attribution
    {
        public string Text { get; }

        public Attribution(string text)
        {
            Text = text;
        }
    }
}
