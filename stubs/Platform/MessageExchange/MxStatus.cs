// Stand-in for the platform's messaging library: the status of an attribute read or write.
namespace ArchestrA.MessageExchange
{
    public struct MxStatus
    {
        public short success;
        public MxStatusCategory Category;
        public short detectedBy;
        public short detail;
    }
}
