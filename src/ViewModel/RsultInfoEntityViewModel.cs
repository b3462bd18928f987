/*
 * Bindable record of one progress result, holding an event name, a result type and a remark. Each
 * setter raises a change notification through the base class, even when the new value equals the
 * old one.
 */
using System;

namespace TransferUI.ViewModel
{
    public class RsultInfoEntityViewModel : ViewModelBase
    {
        /// <summary>
        /// ProgressEventName
        /// </summary>
        private string _progressEventName;

        public string ProgressEventName
        {
            get { return _progressEventName; }
            set
            {
                _progressEventName = value;
                base.OnPropertyChanged("ProgressEventName");
            }
        }

        //Type
        private string _resultType;

        public string ResultType
        {
            get { return _resultType; }
            set
            {
                _resultType = value;
                base.OnPropertyChanged("ResultType");
            }
        }
        //ResultRemark
        private string _resultRemark;

        public string ResultRemark
        {
            get { return _resultRemark; }
            set
            {
                _resultRemark = value;
                base.OnPropertyChanged("ResultRemark");
            }
        }
    }
}
