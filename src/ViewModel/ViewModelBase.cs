using System.ComponentModel;

namespace TransferUI.ViewModel
{
    /// <summary>
    /// Base of all view models: raises PropertyChanged for bindings.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Title or label shown for this view model.
        /// </summary>
        public virtual string DisplayName { get; set; }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
