namespace ElleLix.HistClient.UI
{
    /// <summary>States of a host toolbar button such as "update to current time" (compared as short).</summary>
    public enum aaTrendToolbarButtonStateEnumeration : short
    {
        Disabled = 0,
        Enabled = 1
    }
}
