/*
 * Pairs a text resource id for the title with a link URL.
 */
namespace TALRETRA.Guardian.Common.Models
{
    public class InsuranceLink
    {
        public string TitleResourceId { get; set; }
        public string Url { get; set; }
    }
}
