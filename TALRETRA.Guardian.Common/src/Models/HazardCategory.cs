/*
 * One hazard category for display: category name, hazard factor name and value, color, icon name
 * and description.
 */
namespace TALRETRA.Guardian.Common.Models
{
    public class HazardCategory
    {
        public string Category { get; set; }
        public string HazardFactorName { get; set; }
        public double HazardFactor { get; set; }
        public string HazardColor { get; set; }
        public string IconName { get; set; }
        public string Description { get; set; }
    }
}
