// Stand-in for the outside device library CalrivioPodLib (namespace CPod): the list of connected
// devices and the watcher that connects and disconnects them. Every subfolder of the devices
// folder (see DeviceFolder.cs) is a connected device; the folder is polled once a second, so a
// folder that appears connects the device and a folder that goes away disconnects it.
// A folder whose device.ini cannot be read raises IPhoneConnectionListener.FailToConnect with the
// message key "MSG_Device_Connect_Failed"; a devices folder that cannot be listed raises
// IPhoneConnectionListener.OpenServiceFaildEvent once.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using IPhoneConnector;
using ToolsHelper.SysLog;

namespace CalrivioPodLib.CPod
{
    /// <summary>
    /// The payload of CIPodConnect.OnIPodConnected.
    /// </summary>
    public class DeviceBaseInfo
    {
        /// <summary>
        /// Suffix of the key of a device reached over Wi-Fi.
        /// </summary>
        public const string WIFI = "_WIFI";

        /// <summary>
        /// The device's key (serial number, with WIFI for a Wi-Fi device).
        /// </summary>
        public string Serialnumber { get; internal set; }
    }

    public class CIPodManager
    {
        private static readonly CIPodManager _instance = new CIPodManager();
        private readonly Dictionary<string, IPod> _pods = new Dictionary<string, IPod>();

        private CIPodManager()
        {
        }

        public static CIPodManager getInstence()
        {
            return _instance;
        }

        /// <summary>
        /// The connected device with this key; null for an unknown or null key.
        /// </summary>
        public IPod GetCIPodByKey(string key)
        {
            if (key == null)
            {
                return null;
            }
            lock (_pods)
            {
                IPod ipod;
                return _pods.TryGetValue(key, out ipod) ? ipod : null;
            }
        }

        internal void Add(string key, IPod ipod)
        {
            lock (_pods)
            {
                _pods[key] = ipod;
            }
        }

        internal void Remove(string key)
        {
            lock (_pods)
            {
                _pods.Remove(key);
            }
        }

        internal List<IPod> All()
        {
            lock (_pods)
            {
                return _pods.Values.ToList();
            }
        }
    }

    public class CIPodConnect
    {
        public delegate void DeviceConnectedHandler(object sender, EventArgs e);
        public delegate void DeviceDisconnectedHandlder(object sender, EventArgs e);
        public delegate void IPodCreatedFinishedEventHander(string serialnumber);
        public delegate void NeedCreateXMLExtentionHandler(ref bool RunHelperExe);

        /// <summary>
        /// sender: the DeviceBaseInfo of the device.
        /// </summary>
        public event DeviceConnectedHandler OnIPodConnected;
        /// <summary>
        /// sender: the key (string) of the device.
        /// </summary>
        public event DeviceDisconnectedHandlder OnIPodDisconnected;
        public event IPodCreatedFinishedEventHander OnIPodCreatedFinished;
        /// <summary>
        /// Never raised: the stand-in needs no helper program, so handlers are not kept.
        /// </summary>
        public event NeedCreateXMLExtentionHandler NeedCreateXMLEvent
        {
            add { }
            remove { }
        }

        private static readonly CIPodConnect _instance = new CIPodConnect();
        private readonly object _scanLocker = new object();
        private readonly Dictionary<string, string> _keyByFolder = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly HashSet<string> _ignoredFolders = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private bool _serviceFailed;
        private Timer _timer;

        private CIPodConnect()
        {
        }

        public static CIPodConnect GetInstance()
        {
            return _instance;
        }

        /// <summary>
        /// Makes sure the devices folder exists.
        /// </summary>
        public void VerifyCigSupport()
        {
            try
            {
                Directory.CreateDirectory(DeviceFolder.DevicesDir());
            }
            catch (Exception ex)
            {
                LogMessager.WriteInfo("Devices folder cannot be created: " + ex.Message);
            }
        }

        /// <summary>
        /// The window handle is not needed: changes are found by polling the devices folder.
        /// </summary>
        public void ListenForDeviceChanges(IntPtr hwnd)
        {
        }

        /// <summary>
        /// Starts polling the devices folder once a second.
        /// </summary>
        public void StartListen()
        {
            if (_timer == null)
            {
                _timer = new Timer(state => Scan(), null, 1000, 1000);
            }
        }

        /// <summary>
        /// Connects every device folder present now, on a worker thread like the library's own
        /// events (the caller's handlers wait for its UI thread).
        /// </summary>
        public void ConnectedAllIPod(IPodLoadAction action)
        {
            ThreadPool.QueueUserWorkItem(state => Scan());
        }

        /// <summary>
        /// The disconnect runs on a worker thread once the scan that raised the events is done: the
        /// caller may eject from the UI thread while the scan thread waits for it.
        /// </summary>
        internal void Eject(IPod ipod)
        {
            ThreadPool.QueueUserWorkItem(state =>
            {
                lock (_scanLocker)
                {
                    _ignoredFolders.Add(ipod.FolderPath);
                    if (_keyByFolder.Remove(ipod.FolderPath))
                    {
                        Disconnect(ipod.Key);
                    }
                }
            });
        }

        private void Scan()
        {
            if (!Monitor.TryEnter(_scanLocker))
            {
                return;
            }
            try
            {
                string[] folders;
                try
                {
                    string dir = DeviceFolder.DevicesDir();
                    folders = Directory.Exists(dir) ? Directory.GetDirectories(dir) : new string[0];
                    _serviceFailed = false;
                }
                catch (Exception ex)
                {
                    if (!_serviceFailed)
                    {
                        _serviceFailed = true;
                        LogMessager.WriteInfo("Devices folder cannot be read: " + ex.Message);
                        IPhoneConnectionListener.RaiseOpenServiceFaild();
                    }
                    return;
                }

                foreach (string folder in _keyByFolder.Keys.Where(f => !folders.Contains(f, StringComparer.OrdinalIgnoreCase)).ToList())
                {
                    string key = _keyByFolder[folder];
                    _keyByFolder.Remove(folder);
                    Disconnect(key);
                }
                _ignoredFolders.RemoveWhere(f => !folders.Contains(f, StringComparer.OrdinalIgnoreCase));

                foreach (string folder in folders)
                {
                    if (!_keyByFolder.ContainsKey(folder) && !_ignoredFolders.Contains(folder))
                    {
                        Connect(folder);
                    }
                }
            }
            finally
            {
                Monitor.Exit(_scanLocker);
            }
        }

        private void Connect(string folder)
        {
            IPod ipod;
            try
            {
                ipod = new IPod(folder);
            }
            catch (Exception ex)
            {
                // Tried again only after the folder has gone away and come back.
                _ignoredFolders.Add(folder);
                LogMessager.WriteInfo(string.Format("Device folder {0} cannot be read: {1}", folder, ex.Message));
                IPhoneConnectionListener.RaiseFailToConnect("MSG_Device_Connect_Failed");
                return;
            }
            string key = ipod.Key;
            if (CIPodManager.getInstence().GetCIPodByKey(key) != null)
            {
                // Two folders with one serial number: only the first is connected.
                _ignoredFolders.Add(folder);
                return;
            }
            _keyByFolder[folder] = key;
            // Known to the manager before the connect event: its handler builds the tab from the device.
            CIPodManager.getInstence().Add(key, ipod);
            DeviceConnectedHandler connected = OnIPodConnected;
            if (connected != null)
            {
                connected(new DeviceBaseInfo { Serialnumber = key }, EventArgs.Empty);
            }
            IPodCreatedFinishedEventHander finished = OnIPodCreatedFinished;
            if (finished != null)
            {
                finished(key);
            }
        }

        private void Disconnect(string key)
        {
            CIPodManager.getInstence().Remove(key);
            DeviceDisconnectedHandlder disconnected = OnIPodDisconnected;
            if (disconnected != null)
            {
                disconnected(key, EventArgs.Empty);
            }
        }
    }
}
