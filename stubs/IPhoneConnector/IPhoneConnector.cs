// Stand-in for the outside connection library IPhoneConnector: the app archive kinds, an app's
// root folder, and the static connection-failure events (raised by the CalrivioPodLib stand-in's
// device watcher, see CPod.cs).
using System;

namespace IPhoneConnector
{
    /// <summary>
    /// What an app transfer packs: the app with all its data, the selected parts, only the
    /// documents, or only the app package.
    /// </summary>
    public enum ArchiveTypeEnum
    {
        All,
        Seleted,
        Document,
        IPhoneOS
    }

    /// <summary>
    /// The folder of one app on a device.
    /// </summary>
    public class AppRootPath
    {
        public string AppKey { get; set; }
        public string RootPath { get; set; }
    }

    public static class IPhoneConnectionListener
    {
        /// <summary>
        /// A device could not be read; the argument is a message resource key.
        /// </summary>
        public static event Action<string> FailToConnect;

        /// <summary>
        /// The devices folder could not be read.
        /// </summary>
        public static event Action OpenServiceFaildEvent;

        internal static void RaiseFailToConnect(string errorMsgKey)
        {
            Action<string> handler = FailToConnect;
            if (handler != null)
            {
                handler(errorMsgKey);
            }
        }

        internal static void RaiseOpenServiceFaild()
        {
            Action handler = OpenServiceFaildEvent;
            if (handler != null)
            {
                handler();
            }
        }
    }
}
