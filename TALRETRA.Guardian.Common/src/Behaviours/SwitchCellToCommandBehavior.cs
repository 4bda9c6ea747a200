/*
 * Lets a SwitchCell run a command on every toggle. Setting the attached AttachBehavior property to
 * a command subscribes the cell's OnChanged event. Each toggle then reads the command back from
 * the cell and runs it with the cell's binding context, but only if the command can execute.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace TALRETRA.Guardian.Common.Behaviours
{
    /// <summary>
    /// Attached to a SwitchCell, runs the given command with the cell's binding context each time
    /// the switch is toggled.
    /// </summary>
    public static class SwitchCellToCommandBehavior
    {
        public static readonly BindableProperty AttachBehaviorProperty =
            BindableProperty.CreateAttached("AttachBehavior", typeof(ICommand), typeof(SwitchCellToCommandBehavior), null,
                propertyChanged: OnAttachBehaviorChanged);

        public static ICommand GetAttachBehavior(BindableObject bindable) => (ICommand)bindable.GetValue(AttachBehaviorProperty);

        public static void SetAttachBehavior(BindableObject bindable, ICommand value) => bindable.SetValue(AttachBehaviorProperty, value);

        private static void OnAttachBehaviorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is SwitchCell cell))
                return;

            // Unsubscribing first keeps a cell from being subscribed twice when the command is
            // replaced, and a null command leaves it unsubscribed.
            cell.OnChanged -= OnSwitchChanged;
            if (newValue != null)
                cell.OnChanged += OnSwitchChanged;
        }

        private static void OnSwitchChanged(object sender, ToggledEventArgs e)
        {
            var cell = (SwitchCell)sender;
            var command = GetAttachBehavior(cell);
            if (command?.CanExecute(cell.BindingContext) == true)
                command.Execute(cell.BindingContext);
        }
    }
}
