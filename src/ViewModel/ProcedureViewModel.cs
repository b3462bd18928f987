using System;
using System.Windows;
using CalrivioPodLib.Transfer.MediaOperate;
using TransferUI.Utilities;
using TransferUI.View.Dialog;

namespace TransferUI.ViewModel
{
    /// <summary>
    /// View model of the short operation window (ProcedureView). It runs one edit of the device
    /// database (delete, add to a playlist, playlist create/rename/delete), shows its message, and
    /// when the edit ends closes the window and reloads the page that shows the items.
    /// </summary>
    public class ProcedureViewModel : ViewModelBase
    {
        #region 属性
        private AbstractProcedure Procedure = null;
        private ViewModelBase _mediaVM = null;
        private bool _isMasterPlayList = false;
        private ProcedureView ProcedureViewObject = null;

        private string _message = "";
        public string Message
        {
            get { return _message; }
            set
            {
                _message = value;
                OnPropertyChanged("Message");
            }
        }
        #endregion

        #region 构造体
        public ProcedureViewModel(AbstractProcedure procedure, ProcedureView view)
            : this(procedure, null, false, view)
        {
        }

        public ProcedureViewModel(AbstractProcedure procedure, ViewModelBase mediaVm, ProcedureView view)
            : this(procedure, mediaVm, false, view)
        {
        }

        /// <summary>
        /// isMasterPlayList 为 true 时（从主列表删除）结束后刷新主列表的歌曲
        /// </summary>
        public ProcedureViewModel(AbstractProcedure procedure, PlayListViewModel playListVm, bool isMasterPlayList, ProcedureView view)
            : this(procedure, (ViewModelBase)playListVm, isMasterPlayList, view)
        {
        }

        private ProcedureViewModel(AbstractProcedure procedure, ViewModelBase mediaVm, bool isMasterPlayList, ProcedureView view)
        {
            Procedure = procedure;
            _mediaVM = mediaVm;
            _isMasterPlayList = isMasterPlayList;
            ProcedureViewObject = view;
            Message = LanguageResManager.GetResourceValue("MSG_Loading");
            Procedure.TotalProgressMessageEvent += Procedure_ProcedureMessageEvent;
            Procedure.AllCompleteEvent += Procedure_ProcedureCompleteEvent;
            Procedure.startProgress();
        }
        #endregion

        #region 事件
        private void Procedure_ProcedureMessageEvent(string messID, params object[] parms)
        {
            string mess = LanguageResManager.GetResourceValue(messID);
            if (parms != null && parms.Length > 0 && !string.IsNullOrEmpty(mess))
            {
                mess = string.Format(mess, parms);
            }
            Message = mess;
        }

        /// <summary>
        /// The window is closed through the dispatcher, so a procedure that ends before ShowDialog
        /// closes the window once it is shown.
        /// </summary>
        private void Procedure_ProcedureCompleteEvent(string messID, params object[] parms)
        {
            Procedure.TotalProgressMessageEvent -= Procedure_ProcedureMessageEvent;
            Procedure.AllCompleteEvent -= Procedure_ProcedureCompleteEvent;
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (ProcedureViewObject != null)
                {
                    ProcedureViewObject.Close();
                    ProcedureViewObject = null;
                }
                ReloadMediaViewModel(_mediaVM, _isMasterPlayList);
            }));
        }

        /// <summary>
        /// 刷新界面 (also after a media transfer, on the UI thread)
        /// </summary>
        internal static void ReloadMediaViewModel(ViewModelBase mediaViewModel, bool isMasterPlayList)
        {
            try
            {
                MediaListViewModel mediaVm = mediaViewModel as MediaListViewModel;
                if (mediaVm != null)
                {
                    mediaVm.ResetMediaDate(mediaVm._identifyKey, mediaVm._selectType);
                }
                PlayListViewModel playListVm = mediaViewModel as PlayListViewModel;
                if (playListVm != null)
                {
                    if (isMasterPlayList)
                    {
                        playListVm.RefreshMasterplayListvm();
                    }
                    else
                    {
                        playListVm.RefreshPlayList();
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }
        #endregion
    }
}
