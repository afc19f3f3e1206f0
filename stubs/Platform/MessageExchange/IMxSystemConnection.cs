// Stand-in for the platform's messaging library: a system connection that writes attributes of
// other objects by reference handle and answers each write through an IMxCallback.
namespace ArchestrA.MessageExchange
{
    public interface IMxSystemConnection
    {
        int SystemRegisterReference(string reference);
        void SystemSetAttribute(int hRef, IMxValue pMxValue, IMxCallback pCallback);
        void SystemUnregisterReference(int hRef);
    }
}
