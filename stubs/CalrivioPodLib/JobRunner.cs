// Stand-in for the outside device library CalrivioPodLib: the worker thread shared by the transfer
// and procedure classes. A job runs its items one after another on a background thread, raises
// the progress callbacks, stops between items when cancelled, and records each item's outcome.
using System;
using System.Collections.Generic;
using System.Threading;
using CalrivioPodLib.Transfer.Entity;
using iTunesAnalyze.TransferHelpers;
using ToolsHelper.SysLog;

namespace CalrivioPodLib.Transfer
{
    internal class JobRunner
    {
        /// <summary>
        /// The callers may subscribe just after starting; the worker waits this long for a
        /// completion handler before its first item.
        /// </summary>
        const int SubscribeWaitMilliseconds = 2000;

        private Thread _thread;
        private volatile bool _cancel;

        public ResultList ResultList = new ResultList();
        public bool IsApp;
        /// <summary>
        /// Outcomes also go to ResultSingleton (transfers) or only to ResultList (procedures).
        /// </summary>
        public bool RecordShared = true;

        public Func<bool> HasCompleteHandler;
        public Action<int, string, double> OnProgress;
        public Action<string, object[]> OnTotal;
        public Action<TransTypeEnum> OnLimit;
        public Action<string, object[]> OnComplete;

        public bool IsCancel
        {
            get { return _cancel; }
        }

        public int TotalCount { get; private set; }
        public int SuccessCount { get; private set; }

        public void Start(Action run)
        {
            if (_thread != null)
            {
                return;
            }
            _thread = new Thread(() => Work(run)) { IsBackground = true };
            _thread.Start();
        }

        /// <summary>
        /// Stops after the current item and waits (at most 3 s) for the worker to end.
        /// </summary>
        public void Cancel()
        {
            _cancel = true;
            if (_thread != null && _thread != Thread.CurrentThread)
            {
                _thread.Join(3000);
            }
        }

        private void Work(Action run)
        {
            for (int waited = 0; waited < SubscribeWaitMilliseconds && !HasCompleteHandler(); waited += 50)
            {
                Thread.Sleep(50);
            }
            try
            {
                run();
            }
            catch (Exception ex)
            {
                LogMessager.Write(string.Format("StackTrace:{0}---Message:{1}", ex.StackTrace, ex.Message), LogMessager.LogMessageType.Error);
            }
            if (OnComplete != null)
            {
                OnComplete(_cancel ? "Trans_Progress_Cancelled" : "Trans_Progress_Finished", new object[] { SuccessCount, TotalCount });
            }
        }

        /// <summary>
        /// Runs copy for each item. src/dst are the devices copied out of / into (null for a PC
        /// folder or the desktop library); each successful item is added to their trial counts,
        /// and an item that would pass a quota is not copied.
        /// </summary>
        public void Each<T>(IList<T> items, IPod src, IPod dst, Func<T, string> name, Func<T, Outcome> copy)
        {
            TotalCount += items.Count;
            bool limitShown = false;
            for (int i = 0; i < items.Count && !_cancel; i++)
            {
                T item = items[i];
                string itemName = name(item);
                if (OnTotal != null)
                {
                    OnTotal("Trans_Progress_Item", new object[] { itemName, i + 1, items.Count });
                }
                if (OnProgress != null)
                {
                    OnProgress(0, "Trans_Progress_Copying", i * 100.0 / items.Count);
                }
                Outcome outcome;
                string detail = itemName;
                if ((src != null || dst != null) && TransferRules.LimitReached(src, dst))
                {
                    outcome = Outcome.Limit;
                    if (!limitShown && OnLimit != null)
                    {
                        limitShown = true;
                        OnLimit(TransferRules.LimitType(src, dst));
                    }
                }
                else
                {
                    try
                    {
                        outcome = copy(item);
                    }
                    catch (Exception ex)
                    {
                        outcome = Outcome.Failed;
                        detail = ex.Message;
                    }
                }
                if (outcome == Outcome.Unsupported)
                {
                    detail = dst.DeviceInfo.DeviceName;
                }
                if (outcome == Outcome.Success)
                {
                    SuccessCount++;
                    if (src != null || dst != null)
                    {
                        TransferRules.Count(src, dst);
                    }
                }
                ResultList.ResultInfoList.Add(TransferRules.Record(itemName, outcome, detail, IsApp, false, RecordShared));
                if (OnProgress != null)
                {
                    OnProgress(100, "Trans_Progress_Copying", (i + 1) * 100.0 / items.Count);
                }
            }
        }
    }
}
