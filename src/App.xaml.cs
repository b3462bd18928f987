using System.Windows;

namespace TransferUI
{
    /// <summary>
    /// The program's entry: opens the splash window, which runs the start-up checks.
    /// </summary>
    public partial class App : Application
    {
    }
}
