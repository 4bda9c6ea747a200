using Xamarin.Forms;

namespace TALRETRA.Guardian.Common.Extensions
{
    /// <summary>
    /// Binding extensions
    /// </summary>
    public static class BindingExtensions
    {
        /// <summary>
        /// Load binding to a binding source at construction.
        /// </summary>
        /// <param name="self"></param>
        /// <param name="targetProperty">The property being bound to: view.LabelText</param>
        /// <param name="path">Path of the property on the source: viewmodel.Users[3].FullName</param>
        /// <returns>The view (for method chaining)</returns>
        public static View SetBindingInline(this BindableObject self, BindableProperty targetProperty, string path) {
            // Binds against the current BindingContext by path.
            self.SetBinding(targetProperty, path);

            // The cast throws InvalidCastException when self is not a View, after the binding has
            // already been set.
            return (View)self;
        }
    }
}
