using System;

namespace ElleLix.HistClient.Database
{
    /// <summary>
    /// What every server a trend reads from offers: its name, connection state, clock and
    /// version, its retrieval defaults, and the annotations kept on its tags.
    /// </summary>
    public interface IServerBase
    {
        string Name { get; }

        bool LoggedOn { get; }

        bool UseHttp { get; }

        /// <summary>The server's clock (UTC) as last read by RefreshServerTime.</summary>
        DateTime ServerTime { get; }

        Version ServerVersion { get; }

        bool IsVersion9OrHigher { get; }

        bool IsVersion10Pt2OrHigher { get; }

        /// <summary>How the server draws integer tags whose own interpolation is not set.</summary>
        aaInterpolationType InterpolationTypeInteger { get; }

        /// <summary>How the server draws real tags whose own interpolation is not set.</summary>
        aaInterpolationType InterpolationTypeReal { get; }

        void RefreshServerTime();

        bool SummaryDataAvailable(DateTime startTime, DateTime endTime, string tagName, int resolution);

        int CompareTo(IServerBase other);

        void AddAnnotation(aaTag tag, DateTime when, bool isPublic, string text);

        void UpdateAnnotation(int annotationKey, aaTag tag, DateTime when, bool isPublic, string text);

        void RemoveAnnotation(int annotationKey);
    }
}
