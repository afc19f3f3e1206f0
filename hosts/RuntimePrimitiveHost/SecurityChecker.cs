// The platform's security checker: grants an operation to the tokens of the users it was told are
// signed in with the permission, and refuses every other token.
using System;
using System.Collections.Generic;
using System.IO;
using ArchestrA.MessageExchange;
using ArchestrA.Security;

namespace RuntimePrimitiveHost
{
    public class SecurityChecker : ISecurityChecker
    {
        public readonly HashSet<Guid> GrantedTokens = new HashSet<Guid>();
        public TextWriter Log = Console.Out;

        public void CheckOperationPermission(Guid tokenHandle, string objectName, MxSecurityClassification classification, out EPERMISSION_ACCESS access)
        {
            access = GrantedTokens.Contains(tokenHandle) ? EPERMISSION_ACCESS.PERMISSION_GRANTED : EPERMISSION_ACCESS.PERMISSION_DENIED;
            Log.WriteLine("CheckOperationPermission({0}, {1}, {2}) = {3}", tokenHandle, objectName, classification, access);
        }
    }
}
