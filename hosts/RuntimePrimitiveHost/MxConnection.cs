// The platform's system connection: registers references to attributes of other objects and
// answers each write by calling the writer back. As its setting says, it first refuses a number
// of writes (a platform that can't be reached), then delivers.
using System;
using System.Collections.Generic;
using System.IO;
using ArchestrA.MessageExchange;

namespace RuntimePrimitiveHost
{
    public class MxConnection : IMxSystemConnection
    {
        private readonly List<string> m_references = new List<string>();
        public readonly List<string> Delivered = new List<string>();
        public int WritesToRefuse;
        public TextWriter Log = Console.Out;

        public int SystemRegisterReference(string reference)
        {
            m_references.Add(reference);
            Log.WriteLine("SystemRegisterReference({0}) = {1}", reference, m_references.Count);
            return m_references.Count;
        }

        public void SystemUnregisterReference(int hRef)
        {
            Log.WriteLine("SystemUnregisterReference({0})", m_references[hRef - 1]);
        }

        public void SystemSetAttribute(int hRef, IMxValue pMxValue, IMxCallback pCallback)
        {
            MxStatus status = new MxStatus();
            if (WritesToRefuse > 0)
            {
                WritesToRefuse--;
                status.Category = MxStatusCategory.MxCatOperationError;
            }
            else
            {
                status.success = 1;
                Delivered.Add(m_references[hRef - 1] + "=" + pMxValue);
            }
            Log.WriteLine("SystemSetAttribute({0}) <- {1}: {2}", m_references[hRef - 1], pMxValue, status.success == 1 ? "delivered" : "refused");
            pCallback.OnSetAttributeResult(hRef, ref status, string.Empty, null);
        }
    }
}
