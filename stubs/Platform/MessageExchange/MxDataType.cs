// Stand-in for the platform's messaging library: the data types an MxValue can hold.
namespace ArchestrA.MessageExchange
{
    public enum MxDataType
    {
        MxNoData = 0,
        MxBoolean,
        MxInteger,
        MxFloat,
        MxDouble,
        MxString,
        MxTime,
        MxElapsedTime,
        MxReferenceType,
        MxStatusType,
        MxDataTypeEnum,
        MxSecurityClassificationEnum,
        MxDataQualityType,
        MxQualifiedEnum,
        MxQualifiedStruct,
        MxInternationalizedString,
        MxBigString,
        MxArray,
        MxCustomStruct
    }
}
