using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace ElleLix.HistClient.Database
{
    /// <summary>
    /// A historian server the client logs on to.
    /// </summary>
    public interface IServerInterface : IServerBase
    {
        /// <summary>The network name of the server.</summary>
        string ServerName { get; }

        /// <summary>The address of an HTTP server; empty for others.</summary>
        string BaseURLAddress { get; }

        bool LogOn(out string errorMessage);

        /// <summary>Logs on when the server is set to connect automatically and is not yet logged on.</summary>
        void LogonObeyingAutoConnect();

        /// <summary>Applies changed connection settings: the next logon uses them.</summary>
        void Update();

        /// <summary>Tells the listeners the server's current connection state.</summary>
        void TriggerStateNotification();

        /// <summary>
        /// The annotations between the two times, on the given tags, or, with no tags, on all tags
        /// but the ignored ones. Columns: AnnotationKey, TagName, DateTime, DateCreated, Content,
        /// UserKey (0 for a public annotation), UserName.
        /// </summary>
        DataView GetAnnotations(IEnumerable tags, IEnumerable ignoredTags, DateTime startTime, DateTime endTime, bool publicAnnotations, bool allUsers);

        /// <summary>The engineering units of the same dimension as the given one, the given one included.</summary>
        List<string> GetSameDimensionEnggUnits(string units);

        /// <summary>
        /// The licence server configured on the historian, as
        /// "primary,primaryId,backup,backupId,port"; empty when none is configured.
        /// </summary>
        string GetLicenseServer();
    }
}
