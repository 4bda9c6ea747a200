using XLabs.Forms.Controls;

namespace TALRETRA.Guardian.Common.Controls
{
    /// <summary>
    /// Stacks one templated view per alert of its ItemsSource.
    /// </summary>
    public class AlertHistoryRepeater : RepeaterView<object>
    {
    }

    /// <summary>
    /// Stacks one templated view per secondary (overflow) menu item.
    /// </summary>
    public class SecondaryMenuRepeater : RepeaterView<object>
    {
    }
}
