// Stand-in for the outside device library CalrivioPodLib (namespace Transfer.AppOperate): app
// jobs on the app packages of a device folder (see Applications.cs). Install copies packages into
// Apps\<bundle id>.ipa, remove deletes them, backup and export copy them out (export into the
// desktop library's "Mobile Applications" folder), between-device install copies them across.
// The archive type only chooses what a real device packs; the stand-in always copies the whole
// package. Outcomes, trial counts and the worker thread follow Transfer.cs and JobRunner.cs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using CalrivioPodLib.Applications;
using CalrivioPodLib.CPod;
using CalrivioPodLib.Exceptions;
using CalrivioPodLib.Transfer.Entity;
using IPhoneConnector;
using iTunesAnalyze.TransferHelpers;

namespace CalrivioPodLib.Transfer.AppOperate
{
    public enum ApplicationMode
    {
        Install,
        Uninstall,
        Export
    }

    public abstract class AbstractProgress
    {
        public delegate void AppAllCompleteHandle(string MessID, params object[] parms);
        public delegate void AppCofirmMessageHandle(string MessID, params object[] parms);
        public delegate void AppCompleteHandle(string MessID, ApplicationMode AppMode, string AppKey, bool IsLastDate, params object[] parms);
        public delegate void AppErrorMessageHandle(string MessID, params object[] parms);
        public delegate void AppProgressMessageHandle(int percentComplete, string status, double totalPercent);
        public delegate void AppTotalProgressMessageHandler(string messID, params object[] parms);
        public delegate void ProductLimitUpdateHandler();
        public delegate void ProductLimitShowHandle(string srcIdentity, string desIdentity, TransTypeEnum transType);

        /// <summary>
        /// Once, when every app operation has ended (also after SyncCancel).
        /// </summary>
        public event AppAllCompleteHandle AppAllCompleteEvent;
        /// <summary>
        /// Asks whether to replace an app already on the device; answer with ResetThreadEvent.
        /// </summary>
        public event AppCofirmMessageHandle AppCofirmMessageEvent;
        /// <summary>
        /// After each app that was installed, removed or copied out.
        /// </summary>
        public event AppCompleteHandle AppCompleteEvent;
        /// <summary>
        /// After each app that failed: the result key and the error.
        /// </summary>
        public event AppErrorMessageHandle AppErrorMessageEvent;
        public event AppProgressMessageHandle AppProgressMessageEvent;
        public event AppTotalProgressMessageHandler AppTotalProgressMessageEvent;
        /// <summary>
        /// After each app added to the trial counts.
        /// </summary>
        public event ProductLimitUpdateHandler ProductLimitUpdateEvent;
        public event ProductLimitShowHandle ProductLimitShowEvent;

        internal readonly JobRunner Runner = new JobRunner { IsApp = true };
        internal string SourceKey;
        internal string DestKey;
        private readonly AutoResetEvent _answered = new AutoResetEvent(false);
        private bool _answer;

        internal AbstractProgress(string sourceKey, string destKey)
        {
            SourceKey = sourceKey;
            DestKey = destKey;
            Runner.HasCompleteHandler = () => AppAllCompleteEvent != null;
            Runner.OnProgress = (percent, status, total) => { var h = AppProgressMessageEvent; if (h != null) h(percent, status, total); };
            Runner.OnTotal = (messID, parms) => { var h = AppTotalProgressMessageEvent; if (h != null) h(messID, parms); };
            Runner.OnLimit = type => { var h = ProductLimitShowEvent; if (h != null) h(SourceKey, DestKey, type); };
            Runner.OnComplete = (messID, parms) => { var h = AppAllCompleteEvent; if (h != null) h(messID, parms); };
        }

        public ResultList ResultList
        {
            get { return Runner.ResultList; }
        }

        public void startProgress()
        {
            Runner.Start(Run);
        }

        public void SyncCancel()
        {
            Runner.Cancel();
        }

        /// <summary>
        /// The answer to AppCofirmMessageEvent.
        /// </summary>
        public void ResetThreadEvent(bool result)
        {
            _answer = result;
            _answered.Set();
        }

        internal abstract void Run();

        internal static IPod Device(string key, bool required)
        {
            IPod ipod = key == null ? null : CIPodManager.getInstence().GetCIPodByKey(key);
            if (ipod == null && required)
            {
                throw new BaseCalrivioTransLibException("MSG_Device_NotConnected");
            }
            return ipod;
        }

        /// <summary>
        /// Asks the caller (AppCofirmMessageEvent) and waits up to a minute for the answer; no
        /// handler or no answer means no.
        /// </summary>
        internal bool Confirm(string messID, params object[] parms)
        {
            AppCofirmMessageHandle handler = AppCofirmMessageEvent;
            if (handler == null)
            {
                return false;
            }
            _answered.Reset();
            _answer = false;
            handler(messID, parms);
            return _answered.WaitOne(60000) && _answer;
        }

        /// <summary>
        /// Runs work for each item and raises the per-app events.
        /// </summary>
        internal void EachApp<T>(List<T> items, IPod src, IPod dst, ApplicationMode mode, Func<T, string> name, Func<T, string> key, Func<T, Outcome> work)
        {
            Runner.Each(items, src, dst, name, item =>
            {
                Outcome outcome;
                try
                {
                    outcome = work(item);
                }
                catch (Exception ex)
                {
                    var error = AppErrorMessageEvent;
                    if (error != null)
                    {
                        error("Trans_Result_App_Failed", name(item), ex.Message);
                    }
                    throw;
                }
                if (outcome == Outcome.Success)
                {
                    var complete = AppCompleteEvent;
                    if (complete != null)
                    {
                        complete("Trans_Result_App_Success", mode, key(item), items.IndexOf(item) == items.Count - 1, name(item));
                    }
                    var update = ProductLimitUpdateEvent;
                    if (update != null && (src != null || dst != null))
                    {
                        update();
                    }
                }
                return outcome;
            });
        }

        /// <summary>
        /// Copies an app package into a device as Apps\<bundle id>.ipa, asking before replacing.
        /// </summary>
        internal Outcome InstallPackage(IPod dst, string package, out string appKey)
        {
            appKey = null;
            if (string.IsNullOrEmpty(package) || !File.Exists(package))
            {
                return Outcome.Missing;
            }
            appKey = ApplicationManager.ReadBundleId(package) ?? Path.GetFileNameWithoutExtension(package);
            string target = dst.ApplicationManager.PackagePath(appKey);
            if (File.Exists(target) && !Confirm("Trans_App_Confirm_Replace", appKey))
            {
                return Outcome.Exists;
            }
            Directory.CreateDirectory(dst.ApplicationManager.AppsDir);
            File.Copy(package, target, true);
            dst.RefreshAppUsage();
            return Outcome.Success;
        }
    }

    /// <summary>
    /// App package files of this machine onto a device.
    /// </summary>
    public class AppInstall : AbstractProgress
    {
        private readonly List<string> _appFiles;

        public AppInstall(string deviceKey, List<string> appFiles, ArchiveTypeEnum archiveType)
            : base(null, deviceKey)
        {
            _appFiles = appFiles;
        }

        internal override void Run()
        {
            IPod dst = Device(DestKey, false);
            Dictionary<string, string> keys = new Dictionary<string, string>();
            EachApp(_appFiles, null, dst, ApplicationMode.Install, Path.GetFileNameWithoutExtension, f => keys.ContainsKey(f) ? keys[f] : null, f =>
            {
                string appKey;
                Outcome outcome = InstallPackage(Device(DestKey, true), f, out appKey);
                keys[f] = appKey;
                return outcome;
            });
        }
    }

    /// <summary>
    /// Removes apps from a device (not counted: nothing is copied).
    /// </summary>
    public class AppRemove : AbstractProgress
    {
        private readonly List<ApplicationEntry> _apps;

        public AppRemove(string deviceKey, List<ApplicationEntry> apps)
            : base(deviceKey, null)
        {
            _apps = apps;
        }

        internal override void Run()
        {
            EachApp(_apps, null, null, ApplicationMode.Uninstall, a => a.AppName, a => a.AppKey, a =>
            {
                IPod ipod = Device(SourceKey, true);
                string package = ipod.ApplicationManager.PackagePath(a.AppKey);
                if (!File.Exists(package))
                {
                    return Outcome.Missing;
                }
                File.Delete(package);
                ipod.RefreshAppUsage();
                return Outcome.Success;
            });
        }
    }

    /// <summary>
    /// App packages of a device into a folder of this machine.
    /// </summary>
    public class AppBackup : AbstractProgress
    {
        private readonly List<ApplicationEntry> _apps;
        private readonly string _targetFolder;

        public AppBackup(string deviceKey, List<ApplicationEntry> apps, string targetFolder, ArchiveTypeEnum archiveType)
            : base(deviceKey, null)
        {
            _apps = apps;
            _targetFolder = targetFolder;
        }

        internal virtual string TargetFolder()
        {
            return _targetFolder;
        }

        internal override void Run()
        {
            IPod src = Device(SourceKey, false);
            EachApp(_apps, src, null, ApplicationMode.Export, a => a.AppName, a => a.AppKey, a =>
            {
                string package = Device(SourceKey, true).ApplicationManager.PackagePath(a.AppKey);
                return TransferRules.ExportFile(package, TargetFolder(), TransferRules.FileName(a.AppName, package));
            });
        }
    }

    /// <summary>
    /// App packages of a device into the desktop library's "Mobile Applications" folder.
    /// </summary>
    public class ExportAppToiTunes : AppBackup
    {
        private readonly string _libraryPath;

        public ExportAppToiTunes(string deviceKey, List<ApplicationEntry> apps, string libraryPath, ArchiveTypeEnum archiveType)
            : base(deviceKey, apps, null, archiveType)
        {
            _libraryPath = libraryPath;
        }

        internal override string TargetFolder()
        {
            return Path.Combine(MediaTrans.AbstractProgress.LibraryFolder(_libraryPath), "Mobile Applications");
        }
    }

    /// <summary>
    /// App packages of one device onto another.
    /// </summary>
    public class AppBetweenPodInstall : AbstractProgress
    {
        private readonly List<ApplicationEntry> _apps;

        public AppBetweenPodInstall(string srcKey, string dstKey, List<ApplicationEntry> apps, ArchiveTypeEnum archiveType)
            : base(srcKey, dstKey)
        {
            _apps = apps;
        }

        internal override void Run()
        {
            IPod src = Device(SourceKey, false);
            IPod dst = Device(DestKey, false);
            EachApp(_apps, src, dst, ApplicationMode.Install, a => a.AppName, a => a.AppKey, a =>
            {
                string appKey;
                return InstallPackage(Device(DestKey, true), Device(SourceKey, true).ApplicationManager.PackagePath(a.AppKey), out appKey);
            });
        }
    }
}
