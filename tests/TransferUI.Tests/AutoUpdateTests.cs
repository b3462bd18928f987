using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using ToolsHelper.RegisterInfo;
using TransferUI.Model.Entity;
using TransferUI.Utilities;
using Xunit;

namespace TransferUI.Tests
{
    public class AutoUpdateTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for every test, so each test gets its own folder under the
        /// temp path, and Dispose removes it with all its files.
        /// </summary>
        readonly string _dir = Path.Combine(Path.GetTempPath(), "AutoUpdateTests_" + Guid.NewGuid().ToString("N"));

        public AutoUpdateTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// The running program's own version. Tests build newer versions from it instead of fixed
        /// numbers, so they keep passing when the app version changes.
        /// </summary>
        static Version CurrentVersion
        {
            get { return new Version(SoftwareInfo.getInstence().ProgramBaseInfo.AppVersion); }
        }

        /// <summary>
        /// The second release log has Display false. The newer-version test expects both entries
        /// back, so hidden entries are not filtered out while reading.
        /// </summary>
        static string Description(Version version, bool mustUpdate)
        {
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?><UpdateInfo><AppName>TransferUI</AppName>"
                + "<AppVersion>" + version + "</AppVersion><UpdateURI>https://example.com/new</UpdateURI>"
                + "<UpdateDateTime>2024-06-01T10:00:00</UpdateDateTime><ReleaseDateTime>2024-06-01T00:00:00</ReleaseDateTime>"
                + "<MustUpdate>" + (mustUpdate ? "true" : "false") + "</MustUpdate><Remark>r</Remark><ReleaseLogList>"
                + "<ReleaseLog><LogType>New</LogType><Display>true</Display><Detail>first</Detail></ReleaseLog>"
                + "<ReleaseLog><LogType>Fix</LogType><Display>false</Display><Detail>hidden</Detail></ReleaseLog>"
                + "</ReleaseLogList></UpdateInfo>";
        }

        string FileUrl(string name, string content)
        {
            string path = Path.Combine(_dir, name);
            File.WriteAllText(path, content);
            return new Uri(path).AbsoluteUri;
        }

        /// <summary>
        /// When no newer version is offered, item stays null even on success.
        /// </summary>
        static UpdateInfo Query(string url, out UpdateStatueEnum result)
        {
            UpdateInfo item = null;
            AutoUpdate.getInstence().GetUpdateInfo(ref item, out result, url);
            return item;
        }

        [Fact]
        public void ANewerVersionComesBackWithItsDetailsAndReleaseLog()
        {
            Version newer = new Version(CurrentVersion.Major + 1, 0, 0, 0);
            UpdateStatueEnum result;
            UpdateInfo item = Query(FileUrl("newer.xml", Description(newer, true)), out result);

            Assert.Equal(UpdateStatueEnum.Successful, result);
            Assert.NotNull(item);
            Assert.Equal(newer, item.AppVersion);
            Assert.Equal("https://example.com/new", item.UpdateURI);
            Assert.True(item.MustUpdate);
            Assert.Equal(new DateTime(2024, 6, 1), item.ReleaseDateTime);
            Assert.Equal(2, item.ReleaseLogList.Count);
            Assert.False(item.ReleaseLogList[1].Display);
            Assert.Equal("first", item.ReleaseLogList[0].Detail);
        }

        [Fact]
        public void TheSameVersionIsSuccessfulButGivesNoUpdate()
        {
            UpdateStatueEnum result;
            UpdateInfo item = Query(FileUrl("same.xml", Description(CurrentVersion, false)), out result);

            Assert.Equal(UpdateStatueEnum.Successful, result);
            Assert.Null(item);
        }

        [Fact]
        public void AnUnreadableDescriptionFails()
        {
            UpdateStatueEnum result;
            Assert.Null(Query(FileUrl("broken.xml", "this is not xml"), out result));
            Assert.Equal(UpdateStatueEnum.Failed, result);

            // This is well-formed XML, but the version text cannot be read as a Version, which
            // also gives Failed.
            Assert.Null(Query(FileUrl("badversion.xml", "<UpdateInfo><AppVersion>new</AppVersion></UpdateInfo>"), out result));
            Assert.Equal(UpdateStatueEnum.Failed, result);
        }

        [Fact]
        public void ServedOverHttpAndServerErrorsAndNoServer()
        {
            int port = FreePort();
            string prefix = "http://127.0.0.1:" + port + "/";
            Version newer = new Version(CurrentVersion.Major + 1, 2, 0, 0);
            using (HttpListener listener = new HttpListener())
            {
                listener.Prefixes.Add(prefix);
                listener.Start();
                Thread server = new Thread(() =>
                {
                    // Exactly three requests are answered, one per query below. A further query
                    // against this prefix would get no answer, so raise the count with it.
                    for (int i = 0; i < 3; i++)
                    {
                        HttpListenerContext context = listener.GetContext();
                        string path = context.Request.Url.AbsolutePath;
                        if (path == "/update.xml")
                        {
                            byte[] body = Encoding.UTF8.GetBytes(Description(newer, false));
                            context.Response.ContentLength64 = body.Length;
                            context.Response.OutputStream.Write(body, 0, body.Length);
                        }
                        else
                        {
                            // A 403 must map to NetworkNotAllowAccess; any other error status maps
                            // to ServerRespondError.
                            context.Response.StatusCode = path == "/forbidden.xml" ? 403 : 404;
                        }
                        context.Response.Close();
                    }
                });
                // A background thread does not keep the test process alive if a request never
                // arrives; Join below waits at most 5 seconds.
                server.IsBackground = true;
                server.Start();

                UpdateStatueEnum result;
                UpdateInfo item = Query(prefix + "update.xml", out result);
                Assert.Equal(UpdateStatueEnum.Successful, result);
                Assert.Equal(newer, item.AppVersion);

                Assert.Null(Query(prefix + "missing.xml", out result));
                Assert.Equal(UpdateStatueEnum.ServerRespondError, result);

                Assert.Null(Query(prefix + "forbidden.xml", out result));
                Assert.Equal(UpdateStatueEnum.NetworkNotAllowAccess, result);
                server.Join(5000);
            }

            UpdateStatueEnum noServer;
            // Nothing listens on a port just freed, so the connection is refused, which gives
            // NoNetwork.
            Assert.Null(Query("http://127.0.0.1:" + FreePort() + "/update.xml", out noServer));
            Assert.Equal(UpdateStatueEnum.NoNetwork, noServer);
        }

        [Fact]
        public void AnAddressThatIsNoUrlIsABadRequest()
        {
            UpdateStatueEnum result;
            // An address that cannot be parsed as a URL gives BadRequest, not Failed.
            Assert.Null(Query("not a url", out result));
            Assert.Equal(UpdateStatueEnum.BadRequest, result);
        }

        static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }
    }
}
