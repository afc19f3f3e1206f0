// Stand-in for the platform's messaging library (ArchestrA.MessageExchange): the value interface
// that the platform hands to primitives and packages. Plain stand-in with the members the parts call.
namespace ArchestrA.MessageExchange
{
    public interface IMxValue
    {
        void PutString(string value);
        void PutInteger(int value);
        void PutFloat(float value);
        void PutBoolean(bool value);
        void PutElement(int index, IMxValue value);
        void PutCustomStructVB(int guid, ref byte[] value);
        MxDataType GetDataType();
        string GetString();
        int GetInteger();
        float GetFloat();
        bool GetBoolean();
    }
}
