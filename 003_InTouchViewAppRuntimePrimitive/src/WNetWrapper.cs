/*
 * Declares platform-invoke bindings to the Windows networking functions in Mpr.dll that connect
 * and disconnect network resources, along with the flag and result constants passed to them and
 * checked against their return values.
 */
using System.Runtime.InteropServices;

internal class WNetWrapper
{
    #region Public Constants

    public const int NO_ERROR = 0;
    public const int RESOURCETYPE_ANY = 0;
    public const int RESOURCETYPE_DISK = 1;
    public const int CONNECT_UPDATE_PROFILE = 1;

    #endregion Public Constants

    #region Public Methods

    [DllImport("Mpr.dll", CharSet = CharSet.Auto)]
    public static extern int WNetAddConnection2(ref NetResource netRes,
                                                string lpPassword, 
                                                string lpUsername,
                                                int dwflags);

    /// <summary>
    /// Returns NO_ERROR on success; passing fForce as true drops the connection even while files on
    /// it are still open.
    /// </summary>
    [DllImport("Mpr.dll", CharSet = CharSet.Auto)]
    public static extern int WNetCancelConnection2(string lpName, int dwflags, bool fForce);

    #endregion Public Methods
}
