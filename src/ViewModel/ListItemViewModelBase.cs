namespace TransferUI.ViewModel
{
    /// <summary>
    /// 列表行的基类：可选中的列表项
    /// </summary>
    public abstract class ListItemViewModelBase : ViewModelBase
    {
        private bool _isSelected;
        /// <summary>
        /// 是否选中；改变时通知 "IsSelected"
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                // Handlers run only on a real change, not when the same value is set again.
                if (_isSelected == value)
                    return;
                _isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }
    }
}
