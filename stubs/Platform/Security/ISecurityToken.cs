// Stand-in for the platform's security library (ArchestrA.Security): the token a successful sign-in returns.
namespace ArchestrA.Security
{
    public interface ISecurityToken
    {
    }
}
