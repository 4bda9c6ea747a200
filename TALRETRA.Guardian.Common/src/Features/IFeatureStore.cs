/*
 * Saves and loads a feature's enabled flag; loading yields a nullable bool.
 */
namespace TALRETRA.Guardian.Common.Features
{
    public interface IFeatureStore
    {
        bool? Load(IFeature feature);
        void Save(IFeature feature, bool enabled);
    }
}
