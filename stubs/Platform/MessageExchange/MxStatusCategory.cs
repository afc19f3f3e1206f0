// Stand-in for the platform's messaging library: the categories of an MxStatus.
namespace ArchestrA.MessageExchange
{
    public enum MxStatusCategory
    {
        MxCategoryDefault = 0,
        MxCatOperationError,
        MxCatInvalidDataValue
    }
}
