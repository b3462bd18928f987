using System;
using System.Windows;
using System.Windows.Input;
using TransferUI.Utilities;

namespace TransferUI.ViewModel
{
    /// <summary>
    /// Pairs a display name and optional style with a command for button binding; the command is
    /// required.
    /// </summary>
    public class CommandViewModel : ViewModelBase
    {
        string _styleName = "";
        bool _isBtnEnabled = true;
        Visibility _buttonVisibility;

        public CommandViewModel(string displayName, ICommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            base.DisplayName = displayName;
            this.Command = command;
        }

        public CommandViewModel(string displayName, string styleName, ICommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            base.DisplayName = displayName;
            this.StyleName = styleName;
            this.Command = command;
        }

        public ICommand Command { get; private set; }

        public string StyleName
        {
            get { return _styleName; }
            set
            {
                // Equal values raise no change notification; the other setters always notify.
                if (value == _styleName)
                {
                    return;
                }
                _styleName = value;
                base.OnPropertyChanged("StyleName");
            }
        }

        public bool IsBtnEnabled
        {
            get { return _isBtnEnabled; }
            set
            {
                _isBtnEnabled = value;
                base.OnPropertyChanged("IsBtnEnabled");
            }
        }

        public System.Windows.Visibility ButtonVisibility
        {
            get { return _buttonVisibility; }
            set
            {
                _buttonVisibility = value;
                base.OnPropertyChanged("ButtonVisibility");
            }
        }
    }
}
