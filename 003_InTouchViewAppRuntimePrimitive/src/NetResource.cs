using System.Runtime.InteropServices;

/// <summary>
/// The Win32 NETRESOURCE structure that WNetAddConnection2 takes; Auto charset like the import.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
internal struct NetResource
{
    public int dwScope;
    public int dwType;
    public int dwDisplayType;
    public int dwUsage;
    public string lpLocalName;
    public string lpRemoteName;
    public string lpComment;
    public string lpProvider;
}
