/*
 * Holds one filter list entry: the text shown, the value behind it, and check flags, with
 * notification when they change. DisplayText, DisplayValue and IsAllSelect notify only on a real
 * change, while IsCheck notifies on every set. ListBoxDataComparer treats two entries as equal
 * when IsSelected, DisplayText and DisplayValue all match.
 */
using System;
using System.Collections.Generic;

namespace TransferUI.ViewModel
{
    /// <summary>
    /// 浏览项目集合框对应ViewModel
    /// </summary>
    public class FilterListDataViewModel : ListItemViewModelBase
    {
        /// <summary>
        /// Both strings start empty, so the comparer below does not meet null unless a caller sets
        /// it.
        /// </summary>
        private string _displayText = "";
        private string _displayValue = "";
        private bool _isAllSelect;

        private bool _isCheck;
        public bool IsAllSelect
        {
            get { return _isAllSelect; }
            set
            {
                // Skips equal values, so rebinding the same value raises no extra notification.
                if (_isAllSelect == value)
                    return;

                _isAllSelect = value;
                OnPropertyChanged("IsAllSelect");
            }
        }
        
        /// <summary>
        /// 需要显示的内容
        /// </summary>
        public string DisplayText
        {
            get { return _displayText; }
            set
            {
                if (_displayText == value)
                    return;

                _displayText = value;
                OnPropertyChanged("DisplayText");
            }
        }

        public string DisplayValue
        {
            get { return _displayValue; }
            set
            {
                if (_displayValue == value)
                    return;

                _displayValue = value;
                OnPropertyChanged("DisplayValue");
            }
        }

        public bool IsCheck
        {
            get { return _isCheck; }
            set
            {
                // Raises the notification on every set, even when the value is unchanged.
                _isCheck = value;
                OnPropertyChanged("IsCheck");
            }
        }
      }

    /// <summary>
    /// 浏览项目集合框对比器
    /// </summary>
    public class ListBoxDataComparer : IEqualityComparer<FilterListDataViewModel>
    {

        /// <summary>
        /// IsAllSelect and IsCheck play no part in equality. A null DisplayText or DisplayValue on
        /// x throws a NullReferenceException.
        /// </summary>
        public bool Equals(FilterListDataViewModel x, FilterListDataViewModel y)
        {
            return x.IsSelected.Equals(y.IsSelected) &&
              x.DisplayText.Equals(y.DisplayText) &&
              x.DisplayValue.Equals(y.DisplayValue);
        }

        public int GetHashCode(FilterListDataViewModel obj)
        {
            // Every entry hashes alike, so hash-based LINQ operations such as Distinct decide
            // purely through Equals.
            return 0;
        }

    }

}
