/*
 * Wraps one key string, fixed at construction.
 */
namespace TALRETRA.Lib.ResourceManagement.Data
{
    public class VariantInfo
    {
        #region Properties

        public string Key { get; }

        #endregion
        public VariantInfo(string key)
        {
            // Stored unchecked; null or empty keys pass through.
            Key = key;
        }
    }
}
