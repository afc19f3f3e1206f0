// Stand-in for the platform's security library (ArchestrA.Security.UserAuthenticatorClass): signs users in against
// the users file named by the environment variable PLATFORM_USERS_FILE:
// <Users AuthenticationMode="NEWSECLOCALAUTH"><User Name="op1" Domain="PLANT" Password="..."/></Users>
// (AuthenticationMode: an EAUTHMODE name, eAUTHMODE_NONE when absent; Domain empty: any domain). A user is written
// "name" or "domain\name". Without the file no one can sign in. No smart card reader exists, so a smart-card
// sign-in is refused.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace ArchestrA.Security
{
    public class UserAuthenticatorClass
    {
        private const string Setting = "PLATFORM_USERS_FILE";

        private sealed class Token : ISecurityToken
        {
        }

        public void GetAuthenticationMode(string galaxyName, out EAUTHMODE mode)
        {
            XElement users = Users();
            string name = (string)users?.Attribute("AuthenticationMode");
            mode = name == null ? EAUTHMODE.eAUTHMODE_NONE : (EAUTHMODE)Enum.Parse(typeof(EAUTHMODE), name);
        }

        public ISecurityToken ChangeLogin(string enterpriseName, string domainName, string userName, string password,
            object reserved1, object reserved2, out ELOGIN result, out string error)
        {
            string domain = domainName ?? "";
            string name = userName ?? "";
            int slash = name.IndexOf('\\');
            if (slash >= 0)
            {
                domain = name.Substring(0, slash);
                name = name.Substring(slash + 1);
            }
            XElement users = Users();
            bool known = users != null && users.Elements("User").Any(u =>
                string.Equals((string)u.Attribute("Name"), name, StringComparison.OrdinalIgnoreCase)
                && (domain.Length == 0 || string.IsNullOrEmpty((string)u.Attribute("Domain")) || string.Equals((string)u.Attribute("Domain"), domain, StringComparison.OrdinalIgnoreCase))
                && (string)u.Attribute("Password") == (password ?? ""));
            result = known ? ELOGIN.eSUCCESS : ELOGIN.eINCORRECTLOGIN;
            error = known ? null : "Incorrect user name or password.";
            return known ? new Token() : null;
        }

        public ISecurityToken SmartCardLogIn(string enterpriseName, string domainName, string userName, string credential, string pin,
            out ELOGIN result, out string error, out string details)
        {
            result = ELOGIN.eINCORRECTLOGIN;
            error = "No smart card reader is connected.";
            details = string.Empty;
            return null;
        }

        private static XElement Users()
        {
            string path = Environment.GetEnvironmentVariable(Setting);
            return string.IsNullOrEmpty(path) || !File.Exists(path) ? null : XDocument.Load(path).Root;
        }
    }
}
