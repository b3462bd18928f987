using System.Windows;

namespace TransferUI
{
    /// <summary>
    /// The program's entry: opens the splash window, which runs the start-up checks.
    /// </summary>
    public partial class App : Application
    {
        public App()
        {
            // The automatic update check starts with the program and waits for the main window.
            new ViewModel.UpdateViewModel().AutoGetSoftwareUpdateInfo();
        }
    }
}
