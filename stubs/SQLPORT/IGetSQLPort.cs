// Stand-in for the graphic runtime's SQL port library (ElleLix.Visualization.SQLPORT): finds the TCP port of a SQL
// Server and remembers the ports that worked.
namespace ElleLix.Visualization.SQLPORT
{
    public interface IGetSQLPort
    {
        int GetSQLPort(string server);
        int ReadPortFromINI(string server);
        void WritePortToINI(string server);
    }
}
