using System.Resources;
using TALRETRA.Lib.ResourceManagement.Data;

namespace TALRETRA.Lib.ResourceManagement.Factories
{
    /// <summary>
    /// Gives the resources that hold one variant's texts.
    /// </summary>
    public interface IVariantFactory
    {
        ResourceManager GetResources(VariantInfo variant);
    }
}
