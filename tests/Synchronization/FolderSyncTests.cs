/*
 * Runs the folder synchronizer against real folders under a unique root: first a direct diff of
 * two trees, then background copies through the manager interface that are started, polled,
 * acknowledged and cancelled. The constructor configures the runtime node at that root and Dispose
 * deletes the whole tree, so each test class instance works in its own folders. Files are written
 * with chosen UTC write times, and the expected diff depends on those times.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using ElleLix.Visualization.Synchronization;
using RuntimePrimitiveHost;
using Xunit;

namespace HmiSuite.Tests.Synchronization
{
    /// <summary>
    /// The synchronizer upper-cases its paths, so the folders are upper case from the root down.
    /// </summary>
    public class FolderSyncTests : IDisposable
    {
        /// <summary>
        /// The GUID's "N" form has no dashes, so the folder name is 32 hex digits, upper-cased like
        /// the rest of the tree.
        /// </summary>
        private readonly string m_root = "/HMITESTS/" + Guid.NewGuid().ToString("N").ToUpper();

        public FolderSyncTests()
        {
            // Points the runtime host at this root before any synchronizer is created; the second
            // argument is passed as it stands.
            Node.Configure(m_root, 1);
        }

        public void Dispose()
        {
            // The recursive delete also removes folders and files the mirror created under DEST.
            Directory.Delete(m_root, true);
        }

        /// <summary>
        /// Creates any missing parent folders, writes the relative path itself as content and
        /// returns the full path.
        /// </summary>
        private string Write(string relativePath, DateTime lastWriteUtc)
        {
            string path = Path.Combine(m_root, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, relativePath);
            // The time is set after writing, since the write itself would leave the current time
            // on the file.
            File.SetLastWriteTimeUtc(path, lastWriteUtc);
            return path;
        }

        [Fact]
        public void DiffListsCreatedAndDeletedFoldersDeletedAndModifiedFiles()
        {
            // Every file gets this one time, so only MOD.TXT, rewritten below one hour later,
            // differs in time between source and destination.
            DateTime old = new DateTime(2020, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            foreach (string file in new[] { "SRC/SAME.TXT", "DEST/SAME.TXT", "SRC/MOD.TXT", "SRC/A.TXT", "SRC/SUB/B.TXT",
                                            "SRC/X.LOG", "SRC/SSD_1.DAT", "SRC/WIN1.BMP", "DEST/STALE.TXT", "DEST/KEEP.LOG", "DEST/OLDDIR/C.TXT" })
                Write(file, old);
            Write("DEST/MOD.TXT", old.AddHours(1));

            // The third argument holds exclusion patterns; with them X.LOG and SSD_1.DAT in the
            // source and KEEP.LOG in the destination appear in no list below, and WIN1.BMP appears
            // in none either.
            FolderDiff diff = new FolderDiff(Path.Combine(m_root, "SRC"), Path.Combine(m_root, "DEST"), new[] { "LOG", "SSD_" });
            // The same two roots are passed again as DirectoryInfo objects to start the walk.
            diff.FindDiffgram(new DirectoryInfo(Path.Combine(m_root, "SRC")), new DirectoryInfo(Path.Combine(m_root, "DEST")));

            // Names are relative to the roots; OLDDIR's own file C.TXT is not listed among deleted
            // files.
            Assert.Equal(new[] { "SUB" }, diff.CreatedFolders);
            Assert.Equal(new[] { "OLDDIR" }, diff.DeletedFolders);
            Assert.Equal(new[] { "STALE.TXT" }, diff.DeletedFiles);
            // Modified files include new ones (A.TXT, SUB/B.TXT) and the one whose times differ,
            // while SAME.TXT, equal in both, is absent; the nested path is built with Path.Combine
            // so the separator matches the platform.
            Assert.Equal(new[] { "A.TXT", "MOD.TXT", Path.Combine("SUB", "B.TXT") }, diff.ModifiedFiles);
        }

        [Fact]
        public void MirrorRunsInTheBackgroundAndCancels()
        {
            // Operations are keyed by a moniker string, and each moniker has its own status.
            ISyncFolder sync = new FolderSyncMgr();
            string src = Path.Combine(m_root, "SRC"), dest = Path.Combine(m_root, "DEST"), error;
            Write("SRC/SUB/A.TXT", DateTime.UtcNow);
            Write("SRC/X.LOG", DateTime.UtcNow);
            Write("DEST/STALE.TXT", DateTime.UtcNow);

            // The filter in lower case still keeps X.LOG out, and STALE.TXT is removed, so DEST
            // ends up holding only SUB/A.TXT.
            Assert.Equal(ESyncErrorCode.eNoError, sync.StartSyncOperation("MIRROR", src, dest, new[] { "log" }, out error));
            // Start returns before the copy is done, so the status is polled for up to 30 seconds.
            Assert.True(SpinWait.SpinUntil(() => sync.GetSyncOperationStatus("MIRROR", out error) == ESyncOperationStatus.eSyncComplete, 30000));
            Assert.Equal(new[] { Path.Combine(dest, "SUB", "A.TXT") }, Directory.GetFiles(dest, "*", SearchOption.AllDirectories));
            // No folder named after the moniker is left in the temp folder once the copy
            // completes.
            Assert.False(Directory.Exists(Path.Combine(Path.GetTempPath(), "MIRROR")));
            // Acknowledging the completed copy returns the moniker to idle.
            Assert.Equal(ESyncErrorCode.eNoError, sync.AcknowledgeSyncCompletion("MIRROR", out error));
            Assert.Equal(ESyncOperationStatus.eSyncIdle, sync.GetSyncOperationStatus("MIRROR", out error));

            // An empty source holds the copy until files arrive; the cancel then stops it before the diff.
            Directory.CreateDirectory(Path.Combine(m_root, "EMPTY"));
            sync.StartSyncOperation("CANCEL", Path.Combine(m_root, "EMPTY"), dest, null, out error);
            // Reaching the transferring state within 5 seconds shows the copy is running while the
            // source is empty.
            Assert.True(SpinWait.SpinUntil(() => sync.GetSyncOperationStatus("CANCEL", out error) == ESyncOperationStatus.eSyncTransferring, 5000));
            // A second start of the moniker meanwhile is refused, and the running copy goes on.
            Assert.Equal(ESyncErrorCode.eSyncOperationAlreadyStarted, sync.StartSyncOperation("CANCEL", src, dest, null, out error));
            Assert.Equal("The folder synchronization operation has already been started.", error);
            // The cancel is awaited with a 30-second limit, so it runs as a task; the 200 ms sleep
            // lets it begin before NEW.TXT is written.
            Task<ESyncErrorCode> cancel = Task.Run(() => sync.CancelSyncOperation("CANCEL", out error));
            Thread.Sleep(200);
            Write("EMPTY/NEW.TXT", DateTime.UtcNow);
            Assert.True(cancel.Wait(30000));
            Assert.Equal(ESyncErrorCode.eNoError, cancel.Result);
            // After the cancel the moniker is idle, and NEW.TXT never reaches the destination.
            Assert.Equal(ESyncOperationStatus.eSyncIdle, sync.GetSyncOperationStatus("CANCEL", out error));
            Assert.False(File.Exists(Path.Combine(dest, "NEW.TXT")));

            // MIRROR was acknowledged earlier, so a second acknowledgement answers not started,
            // with this exact text.
            Assert.Equal(ESyncErrorCode.eSyncOperationNotStarted, sync.AcknowledgeSyncCompletion("MIRROR", out error));
            Assert.Equal("The folder synchronization operation has not been started.", error);

            // A source that cannot be read ends the copy as idle, with the error, and a cancel then returns at once.
            sync.StartSyncOperation("MISSING", Path.Combine(m_root, "NONE"), dest, null, out error);
            // The wait requires both the idle state and a non-empty error, which must name the
            // missing folder.
            Assert.True(SpinWait.SpinUntil(() => sync.GetSyncOperationStatus("MISSING", out error) == ESyncOperationStatus.eSyncIdle && error != "", 5000));
            Assert.Contains("NONE", error);
            // A cancel on an idle moniker answers not started.
            Assert.Equal(ESyncErrorCode.eSyncOperationNotStarted, sync.CancelSyncOperation("MISSING", out error));
        }
    }
}
