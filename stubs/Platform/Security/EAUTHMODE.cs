// Stand-in for the platform's security library (ArchestrA.Security): the authentication modes of the sign-in service.
namespace ArchestrA.Security
{
    public enum EAUTHMODE
    {
        eAUTHMODE_NONE = 0,
        eAUTHMODE_SMARTCARD_OR_PASSWORD,
        eAUTHMODE_SMARTCARD_AND_PASSWORD,
        SECURITYGALAXYAUTH,
        WINDOWSNTAUTH,
        NEWSECNTAUTH,
        NEWSECLOCALAUTH,
        eOSGroup,
        eMXAccess,
        eWindows
    }
}
