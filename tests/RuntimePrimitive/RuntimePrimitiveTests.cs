/*
 * Drives one runtime primitive through the host's lifecycle against host-side site, connection and
 * security checker objects, then checks its sync, status, undeploy, viewer-reconnect and
 * deployment-info behaviour. The constructor points Node at a per-test upper-case root, saves the
 * node's app list, builds a source share holding a folder and three files, seeds the site values
 * the primitive reads, and calls Initialize then Startup. Every test then writes attributes
 * through Program.Set and calls Execute as scans. Dispose scans until syncing stops, disposes the
 * primitive, restores or deletes the app list and removes the root.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using Archestra.Visualization.InTouchViewAppRuntimePrimitive;
using ArchestrA.MessageExchange;
using RuntimePrimitiveHost;
using Xunit;

namespace HmiSuite.Tests.RuntimePrimitive
{
    /// <summary>
    /// Each test plays the platform as the host does: a site, an mx connection and a security
    /// checker, Initialize and Startup, then writes and scans. The folders are upper case from the
    /// root down because the synchronizer upper-cases its paths.
    /// </summary>
    public class RuntimePrimitiveTests : IDisposable
    {
        /// <summary>
        /// A fresh GUID per instance keeps each test's tree apart, and xUnit builds a new instance
        /// for every test, so no two tests write under the same root.
        /// </summary>
        private readonly string m_root = "/HMITESTS/" + Guid.NewGuid().ToString("N").ToUpper();
        /// <summary>
        /// The tag is APP plus the first 8 hex digits of a GUID in upper case, e.g. APP3F2A9C1B; it
        /// names the destination folder and, lower-cased, the viewer semaphore.
        /// </summary>
        private readonly string m_tag = "APP" + Guid.NewGuid().ToString("N").Substring(0, 8).ToUpper();
        /// <summary>
        /// Holds the app list's text from before the test, or null if the file did not exist, so
        /// Dispose can put it back or delete it.
        /// </summary>
        private readonly string m_savedAppList;
        private readonly RuntimeSite m_site = new RuntimeSite { Log = TextWriter.Null };
        private readonly MxConnection m_connection = new MxConnection { Log = TextWriter.Null };
        private readonly SecurityChecker m_checker = new SecurityChecker { Log = TextWriter.Null };
        private readonly aaInTouchViewAppRuntime m_primitive = new aaInTouchViewAppRuntime();

        public RuntimePrimitiveTests()
        {
            // Node.Configure runs before Node.AppListPath is read, and the tag folder the tests
            // expect as Destination lies under this ROOT.
            Node.Configure(Path.Combine(m_root, "ROOT"), 1);
            m_savedAppList = File.Exists(Node.AppListPath) ? File.ReadAllText(Node.AppListPath) : null;
            // The completed-copy test expects SUB\SCRIPT.DAT copied and ALARMS.LOG left out; the
            // SUB folder is also what a same-named file in the destination blocks.
            Directory.CreateDirectory(Path.Combine(m_root, "SHARE", "SUB"));
            File.WriteAllText(Path.Combine(m_root, "SHARE", "WINDOW1.WIN"), "window");
            File.WriteAllText(Path.Combine(m_root, "SHARE", "SUB", "SCRIPT.DAT"), "script");
            File.WriteAllText(Path.Combine(m_root, "SHARE", "ALARMS.LOG"), "log");
            // Seeded before Initialize: the tag, the share as copy source, and 0 at 101.104, which
            // the reconnect test sets to 2 and back.
            m_site.Values["2.106"] = RuntimeSite.Value(m_tag);
            m_site.Values["100.101"] = RuntimeSite.Value(Path.Combine(m_root, "SHARE"));
            m_site.Values["101.104"] = RuntimeSite.Value(0);
            m_primitive.Initialize(100, m_site);
            tagPlatformRegistrationInformation platform = new tagPlatformRegistrationInformation { platformName = "PLATFORM1" };
            tagClusterRegistrationInformation cluster = new tagClusterRegistrationInformation();
            // The delivered completion notice carries PLATFORM1, the name passed here to Startup.
            m_primitive.Startup(m_connection, m_checker, ref platform, ref cluster);
        }

        public void Dispose()
        {
            // A sync still running when the test ends is scanned to completion before the root is
            // deleted; ScanUntil returns false after 300 scans rather than throwing, so cleanup
            // goes on either way.
            ScanUntil(() => !Syncing);
            m_primitive.Dispose();
            if (m_savedAppList == null)
                File.Delete(Node.AppListPath);
            else
                File.WriteAllText(Node.AppListPath, m_savedAppList);
            Directory.Delete(m_root, true);
        }

        /// <summary>
        /// ROOT\&lt;tag&gt; under this test's root, where copied files land and which the app list
        /// and undeploy checks look for.
        /// </summary>
        private string Destination { get { return Path.Combine(m_root, "ROOT", m_tag); } }

        /// <summary>
        /// Site value 100.102 as read after scans; the tests treat true as a sync in progress.
        /// </summary>
        private bool Syncing { get { return m_site.Values["100.102"].GetBoolean(); } }

        /// <summary>
        /// Runs Execute once per scan and checks done after each, sleeping 100 ms between; after
        /// 300 scans, about 30 s, it returns false so a caller's Assert.True fails instead of
        /// hanging.
        /// </summary>
        private bool ScanUntil(Func<bool> done)
        {
            for (int scan = 0; scan < 300; scan++)
            {
                m_primitive.Execute();
                if (done())
                    return true;
                Thread.Sleep(100);
            }
            return false;
        }

        private string Undeploy(string token)
        {
            // Writes the token string to attribute 104 and returns Program.Set's result text, ok
            // or an error category with its code.
            return Program.Set(m_primitive, 104, RuntimeSite.Value(token));
        }

        [Fact]
        public void SyncRequestNeedsABoolean()
        {
            // A string where a boolean is expected is refused, 2.104 stays false, and the
            // following scan starts no sync.
            Assert.Equal("MxCatInvalidDataValue 0x3ed", Program.Set(m_primitive, 105, RuntimeSite.Value("yes")));
            Assert.False(m_site.Values["2.104"].GetBoolean());
            m_primitive.Execute();
            Assert.False(Syncing);

            Assert.Equal("ok", Program.Set(m_primitive, 105, RuntimeSite.Value(true)));
            Assert.True(ScanUntil(() => Syncing));
        }

        [Fact]
        public void StatusAndErrorTextAreReportedEveryScan()
        {
            // A file where the source has a folder stops the copy and keeps its error.
            Directory.CreateDirectory(Destination);
            // A file named SUB in the destination blocks copying the source folder SUB, so the
            // error text at 100.106 turns non-empty while syncing stays true.
            File.WriteAllText(Path.Combine(Destination, "SUB"), "in the way");
            Program.Set(m_primitive, 105, RuntimeSite.Value(true));

            Assert.True(ScanUntil(() => m_site.Values["100.106"].GetString() != ""));
            Assert.True(Syncing);
            // Once the blocking file is gone a later scan finishes the sync, and the error text is
            // cleared to empty.
            File.Delete(Path.Combine(Destination, "SUB"));
            Assert.True(ScanUntil(() => !Syncing));
            Assert.Equal("", m_site.Values["100.106"].GetString());
        }

        [Fact]
        public void CompletedCopyIsMarkedAndNotifiedUntilDelivered()
        {
            // The connection refuses one write; the count reaching 0 and exactly one delivered
            // notice show the notice was sent again after the refusal.
            m_connection.WritesToRefuse = 1;
            Program.Set(m_primitive, 105, RuntimeSite.Value(true));

            Assert.True(ScanUntil(() => m_connection.Delivered.Count > 0));
            Assert.Equal(0, m_connection.WritesToRefuse);
            Assert.Equal(new[] { "PLATFORM1.GR.FileTransferCompleted=[1:" + m_tag + ", 2:PLATFORM1]" }, m_connection.Delivered);
            Assert.True(File.Exists(Path.Combine(Destination, "SUB", "SCRIPT.DAT")));
            // ALARMS.LOG in the source is not copied, while appchngd.fsm is written into the
            // destination.
            Assert.False(File.Exists(Path.Combine(Destination, "ALARMS.LOG")));
            Assert.True(File.Exists(Path.Combine(Destination, "appchngd.fsm")));
            // Exactly one destination file contains IdeManagedApp=2, and it names Destination as
            // master path followed on the next CRLF line by IdeManagedInitialDeployment=1.
            string[] ini = Array.FindAll(Directory.GetFiles(Destination), f => File.ReadAllText(f).Contains("IdeManagedApp=2"));
            Assert.Contains("IdeManagedAppMasterPath=" + Destination + "\r\nIdeManagedInitialDeployment=1", File.ReadAllText(Assert.Single(ini)));
            // One scan after delivery is enough for syncing to read false.
            m_primitive.Execute();
            Assert.False(Syncing);
        }

        [Fact]
        public void UndeployNeedsPermissionAndAStoppedViewer()
        {
            Guid granted = Guid.NewGuid();
            m_checker.GrantedTokens.Add(granted);
            Directory.CreateDirectory(Destination);
            // The app list already names Destination before any undeploy is requested.
            Assert.Contains(Destination, File.ReadAllText(Node.AppListPath));
            // A string that is not a GUID is refused with the same error as a bad boolean.
            Assert.Equal("MxCatInvalidDataValue 0x3ed", Undeploy("not a token"));

            // Holding the named semaphore Global\Viewer:<tag lower-cased> counts as a running
            // viewer: undeploy with a granted token still returns ok but leaves SetOut as
            // 01-00-00-00-00.
            using (new Semaphore(1, 1, @"Global\Viewer:" + m_tag.ToLower()))
            {
                Assert.Equal("ok", Undeploy(granted.ToString()));
                Assert.Equal("01-00-00-00-00", m_site.SetOut.ToString());
            }
            // After the semaphore is disposed, an ungranted GUID is accepted as input but answered
            // with 02-00-00-00-00, and the folder stays.
            Assert.Equal("ok", Undeploy(Guid.NewGuid().ToString()));
            Assert.Equal("02-00-00-00-00", m_site.SetOut.ToString());
            Assert.True(Directory.Exists(Destination));

            // With no viewer and a granted token, undeploy deletes Destination and drops it from
            // the app list.
            Assert.Equal("ok", Undeploy(granted.ToString()));
            Assert.False(Directory.Exists(Destination));
            Assert.DoesNotContain(Destination, File.ReadAllText(Node.AppListPath));
        }

        [Fact]
        public void RunningViewerIsAskedToReconnectUnlessUndeployIsPending()
        {
            using (new Semaphore(1, 1, @"Global\Viewer:" + m_tag.ToLower()))
            {
                m_primitive.Execute();
                // With the viewer semaphore held, the first scan writes nothing to 101.108, and
                // neither does a scan while 101.104 is 2; back at 0, a scan sets 101.108 true.
                Assert.False(m_site.Values.ContainsKey("101.108"));
                m_site.Values["101.104"] = RuntimeSite.Value(2);
                m_primitive.Execute();
                Assert.False(m_site.Values.ContainsKey("101.108"));
                m_site.Values["101.104"] = RuntimeSite.Value(0);
                m_primitive.Execute();
                Assert.True(m_site.Values["101.108"].GetBoolean());

                // The next attempt waits out the retry interval.
                m_site.Values.Remove("101.108");
                m_primitive.Execute();
                Assert.False(m_site.Values.ContainsKey("101.108"));
            }
        }

        [Fact]
        public void DeploymentInfoNamesTheAssemblyAndItsResource()
        {
            string file, resource;
            // Returns the assembly file and a manifest resource name; loading that file must yield
            // a stream for the resource.
            m_primitive.GetPrimitiveInfo2(out file, out resource);
            Assert.Equal(typeof(aaInTouchViewAppRuntime).Assembly.Location, file);
            Assert.NotNull(Assembly.LoadFrom(file).GetManifestResourceStream(resource));
        }
    }
}
