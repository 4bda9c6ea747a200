namespace TALRETRA.Guardian.Common.ViewModels
{
    /// <summary>
    /// One declaration the pilot confirms before a flight plan is submitted.
    /// </summary>
    public class FlyNowDeclaration : NotifyPropertyChangedBase
    {
        private bool _isConfirmed;

        public FlyNowDeclaration(string label)
        {
            Label = label;
        }

        public string Label { get; }

        public bool IsConfirmed
        {
            get => _isConfirmed;
            set
            {
                _isConfirmed = value;
                OnPropChanged();
            }
        }
    }
}
