/*
 * Typed accessors for the fly-now page's strings. Each property looks up the resource whose key is
 * the property's own name, so renaming a property changes the key it reads.
 */
namespace TALRETRA.Guardian.Common.Resources
{
    /// <summary>
    /// The fly-now page's texts, looked up through the app's text resource manager.
    /// </summary>
    public static class TextResources
    {
        public static string FlyNowPage_AdvisoryReport => GetString(nameof(FlyNowPage_AdvisoryReport));
        public static string FlyNowPage_PreFlightDescription => GetString(nameof(FlyNowPage_PreFlightDescription));
        public static string FlyNowPage_RealTimeMonitoring => GetString(nameof(FlyNowPage_RealTimeMonitoring));
        public static string FlyNowPage_SendAdvisoryReport => GetString(nameof(FlyNowPage_SendAdvisoryReport));
        public static string FlyNowPage_StartButton_Text => GetString(nameof(FlyNowPage_StartButton_Text));
        public static string FlyNowPage_Title => GetString(nameof(FlyNowPage_Title));
        public static string FlyNowPage_TitleNote => GetString(nameof(FlyNowPage_TitleNote));
        public static string FlyNowPage_ToolBarItem_Text => GetString(nameof(FlyNowPage_ToolBarItem_Text));

        /// <summary>
        /// This reads from the resource manager of the TextResources class in the
        /// TALRETRA.Guardian.Common namespace, not from this class. A key missing there gives null
        /// from ResourceManager.GetString.
        /// </summary>
        private static string GetString(string key) => Common.TextResources.ResourceManager.GetString(key);
    }
}
