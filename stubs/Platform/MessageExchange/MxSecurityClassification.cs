// Stand-in for the platform's messaging library: the security classification an operation needs.
namespace ArchestrA.MessageExchange
{
    public enum MxSecurityClassification
    {
        MxSecurityClassificationConfigure
    }
}
