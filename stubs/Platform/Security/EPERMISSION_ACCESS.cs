// Stand-in for the platform's security library: the answer of a permission check.
namespace ArchestrA.Security
{
    public enum EPERMISSION_ACCESS
    {
        PERMISSION_GRANTED,
        PERMISSION_DENIED
    }
}
