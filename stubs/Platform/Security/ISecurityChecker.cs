// Stand-in for the platform's security library (ArchestrA.Security): checks whether the user behind
// a token may perform an operation of a classification on an object.
using System;
using ArchestrA.MessageExchange;

namespace ArchestrA.Security
{
    public interface ISecurityChecker
    {
        void CheckOperationPermission(Guid tokenHandle, string objectName, MxSecurityClassification classification, out EPERMISSION_ACCESS access);
    }
}
