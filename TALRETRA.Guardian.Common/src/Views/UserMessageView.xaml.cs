using System;
using TALRETRA.Guardian.Common.ViewModels;
using Xamarin.Forms.Xaml;

namespace TALRETRA.Guardian.Common.Views
{
    /// <summary>
    /// A strip showing the current message sent to this view's id through UserMessageEvent.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserMessageView
    {
        public UserMessageView()
        {
            InitializeComponent();
            UserMessageViewId = Guid.NewGuid().ToString();
            BindingContext = new UserMessageVM(UserMessageViewId);
        }

        public string UserMessageViewId { get; }

        /// <summary>
        /// Whether the strip stays visible while there is no message. Setting it also resumes
        /// listening if the page disposed the view model when it disappeared.
        /// </summary>
        public bool IsUserMessageVisibleWithoutMessage
        {
            get => (BindingContext as UserMessageVM)?.IsUserMessageVisibleWithoutMessage ?? true;
            set
            {
                if (BindingContext is UserMessageVM vm)
                {
                    vm.Attach();
                    vm.IsUserMessageVisibleWithoutMessage = value;
                }
            }
        }
    }
}
