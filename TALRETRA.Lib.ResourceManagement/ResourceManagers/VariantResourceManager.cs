/*
 * Resolves a resource string by asking the selector for variants and looking the key up in each
 * variant's resources through DefaultResourceManager.Find. The first non-null text is returned.
 * When no variant holds the key, the key itself is returned, so a missing entry shows as its key.
 */
using System.Globalization;
using TALRETRA.Lib.ResourceManagement.Factories;
using TALRETRA.Lib.ResourceManagement.VariantSelectors;

namespace TALRETRA.Lib.ResourceManagement.ResourceManagers
{
    /// <summary>
    /// Asks the selected variants in turn; the first that holds the key answers.
    /// </summary>
    public class VariantResourceManager : IResourceManager
    {
        private readonly IVariantFactory variantFactory;
        private readonly IVariantResourceSelector selector;

        public VariantResourceManager(IVariantFactory variantFactory, IVariantResourceSelector selector)
        {
            this.variantFactory = variantFactory;
            this.selector = selector;
        }

        /// <summary>
        /// Uses the UI culture of the calling thread at the time of the call.
        /// </summary>
        public string GetString(string key) => GetString(key, CultureInfo.CurrentUICulture);

        public string GetString(string key, CultureInfo culture)
        {
            // SelectVariants is called on every lookup. Its order is the priority order, so an
            // earlier variant overrides later ones for the same key.
            foreach (var variant in selector.SelectVariants())
            {
                var text = DefaultResourceManager.Find(variantFactory.GetResources(variant), key, culture);
                if (text != null)
                {
                    return text;
                }
            }

            // For example, GetString("Btn_Ok") returns "Btn_Ok" when no variant holds Btn_Ok.
            return key;
        }
    }
}
