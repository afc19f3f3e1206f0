// Stand-in for the platform's security library (ArchestrA.Security): the outcome of a sign-in.
namespace ArchestrA.Security
{
    public enum ELOGIN
    {
        UNKNOWN = 0,
        eSUCCESS,
        eINCORRECTLOGIN
    }
}
