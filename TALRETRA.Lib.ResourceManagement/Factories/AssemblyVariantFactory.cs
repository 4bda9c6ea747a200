using System.Collections.Concurrent;
using System.Reflection;
using System.Resources;
using TALRETRA.Lib.ResourceManagement.Data;

namespace TALRETRA.Lib.ResourceManagement.Factories
{
    /// <summary>
    /// Variants embedded in one assembly: variant "Nats" of resource file "TextResources" in
    /// namespace "A.B" is "A.B.Nats.TextResources" (a Nats/TextResources.resx in the project); a
    /// variant with no key is the plain "A.B.TextResources".
    /// </summary>
    public class AssemblyVariantFactory : IVariantFactory
    {
        private readonly Assembly assembly;
        private readonly string @namespace;
        private readonly string resourceFile;
        private readonly ConcurrentDictionary<string, ResourceManager> resources = new ConcurrentDictionary<string, ResourceManager>();

        public AssemblyVariantFactory(Assembly assembly, string @namespace, string resourceFile)
        {
            this.assembly = assembly;
            this.@namespace = @namespace;
            this.resourceFile = resourceFile;
        }

        public ResourceManager GetResources(VariantInfo variant)
        {
            return resources.GetOrAdd(variant?.Key ?? string.Empty, key => new ResourceManager(
                string.IsNullOrEmpty(key) ? $"{@namespace}.{resourceFile}" : $"{@namespace}.{key}.{resourceFile}", assembly));
        }
    }
}
