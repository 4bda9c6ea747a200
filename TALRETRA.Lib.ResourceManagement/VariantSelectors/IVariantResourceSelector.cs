using System.Collections.Generic;
using TALRETRA.Lib.ResourceManagement.Data;

namespace TALRETRA.Lib.ResourceManagement.VariantSelectors
{
    /// <summary>
    /// Chooses which variants answer a lookup.
    /// </summary>
    public interface IVariantResourceSelector
    {
        /// <summary>
        /// The variants to ask, first choice first.
        /// </summary>
        IEnumerable<VariantInfo> SelectVariants();
    }
}
