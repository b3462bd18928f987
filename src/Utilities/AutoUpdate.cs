using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Xml;
using System.Xml.Linq;
using ToolsHelper.RegisterInfo;
using TransferUI.Model.Entity;

namespace TransferUI.Utilities
{
    /// <summary>
    /// 读取升级描述文件：
    /// &lt;UpdateInfo&gt;&lt;AppName/&gt;&lt;AppVersion/&gt;&lt;UpdateURI/&gt;&lt;UpdateDateTime/&gt;&lt;ReleaseDateTime/&gt;
    /// &lt;MustUpdate/&gt;&lt;Remark/&gt;&lt;ReleaseLogList&gt;&lt;ReleaseLog&gt;&lt;LogType/&gt;&lt;Display/&gt;&lt;Detail/&gt;&lt;/ReleaseLog&gt;...
    /// &lt;/ReleaseLogList&gt;&lt;/UpdateInfo&gt;
    /// </summary>
    public class AutoUpdate
    {
        private static AutoUpdate _autoUpdate;

        private AutoUpdate()
        {
        }

        public static AutoUpdate getInstence()
        {
            if (_autoUpdate == null)
            {
                _autoUpdate = new AutoUpdate();
            }
            return _autoUpdate;
        }

        /// <summary>
        /// 获取升级信息：描述的版本比当前版本新时 updateItem 为描述内容，否则为 null
        /// </summary>
        public void GetUpdateInfo(ref UpdateInfo updateItem, out UpdateStatueEnum result, string updateFileUrl)
        {
            // Cleared first, so every failure path below leaves it null.
            updateItem = null;
            XElement root;
            // Fetching and XML parsing share this block; web errors are mapped by
            // GetWebErrorStatue, anything else becomes BadRequest or Failed.
            try
            {
                WebRequest request = WebRequest.Create(updateFileUrl);
                using (WebResponse response = request.GetResponse())
                using (Stream stream = response.GetResponseStream())
                {
                    root = XDocument.Load(stream).Root;
                }
            }
            catch (WebException ex)
            {
                result = GetWebErrorStatue(ex);
                return;
            }
            catch (Exception ex)
            {
                // A malformed or unsupported address is a bad request; unreadable content fails.
                result = (ex is UriFormatException || ex is NotSupportedException) ? UpdateStatueEnum.BadRequest : UpdateStatueEnum.Failed;
                return;
            }

            // Any missing or malformed required value throws here and reports Failed with
            // updateItem still null.
            try
            {
                UpdateInfo info = new UpdateInfo();
                info.AppName = (string)root.Element("AppName");
                // Version compares part by part as numbers: "2.10" is newer than "2.9", which a
                // string compare would get wrong.
                info.AppVersion = new Version((string)root.Element("AppVersion"));
                info.UpdateURI = (string)root.Element("UpdateURI");
                // A missing element converts to null and becomes MinValue; text that is not a
                // valid date throws and reports Failed.
                info.UpdateDateTime = (DateTime?)root.Element("UpdateDateTime") ?? DateTime.MinValue;
                info.ReleaseDateTime = (DateTime?)root.Element("ReleaseDateTime") ?? DateTime.MinValue;
                // A missing element means false; the text must be an XML boolean such as "true" or
                // "1".
                info.MustUpdate = (bool?)root.Element("MustUpdate") ?? false;
                info.Remark = (string)root.Element("Remark");
                info.ReleaseLogList = new List<ReleaseLog>();
                XElement logs = root.Element("ReleaseLogList");
                if (logs != null)
                {
                    foreach (XElement log in logs.Elements("ReleaseLog"))
                    {
                        ReleaseLog releaseLog = new ReleaseLog();
                        releaseLog.LogType = (string)log.Element("LogType");
                        // A log entry without Display is shown.
                        releaseLog.Display = (bool?)log.Element("Display") ?? true;
                        releaseLog.Detail = (string)log.Element("Detail");
                        info.ReleaseLogList.Add(releaseLog);
                    }
                }

                Version current = new Version(SoftwareInfo.getInstence().ProgramBaseInfo.AppVersion);
                if (info.AppVersion > current)
                {
                    updateItem = info;
                }
                // Successful also when no newer version exists; callers tell the cases apart by
                // updateItem being null.
                result = UpdateStatueEnum.Successful;
            }
            catch (Exception)
            {
                result = UpdateStatueEnum.Failed;
            }
        }

        /// <summary>
        /// 网络错误对应的查询结果
        /// </summary>
        private UpdateStatueEnum GetWebErrorStatue(WebException ex)
        {
            // ProtocolError means the server answered, but with an error status.
            if (ex.Status == WebExceptionStatus.ProtocolError)
            {
                HttpWebResponse response = ex.Response as HttpWebResponse;
                if (response != null)
                {
                    if (response.StatusCode == HttpStatusCode.BadRequest)
                    {
                        return UpdateStatueEnum.BadRequest;
                    }
                    if (response.StatusCode == HttpStatusCode.Unauthorized || response.StatusCode == HttpStatusCode.Forbidden
                        || response.StatusCode == HttpStatusCode.ProxyAuthenticationRequired)
                    {
                        return UpdateStatueEnum.NetworkNotAllowAccess;
                    }
                }
                // Other statuses, for example 404 or 500, count as a server error.
                return UpdateStatueEnum.ServerRespondError;
            }
            if (ex.Status == WebExceptionStatus.ConnectFailure || ex.Status == WebExceptionStatus.NameResolutionFailure
                || ex.Status == WebExceptionStatus.Timeout || ex.Status == WebExceptionStatus.ProxyNameResolutionFailure)
            {
                return UpdateStatueEnum.NoNetwork;
            }
            // Any other status, such as a failed secure connection, is a plain failure.
            return UpdateStatueEnum.Failed;
        }
    }
}
