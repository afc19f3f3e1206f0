using System;
using System.Collections;
using System.Data;

namespace ElleLix.HistClient.Database
{
    /// <summary>
    /// A server that hands its annotations back as a data set (first table) rather than a view;
    /// the arguments are those of IServerInterface.GetAnnotations.
    /// </summary>
    public interface IServerDCM : IServerBase
    {
        DataSet GetAnnotations(IEnumerable tags, IEnumerable ignoredTags, DateTime startTime, DateTime endTime, bool publicAnnotations, bool allUsers);
    }
}
