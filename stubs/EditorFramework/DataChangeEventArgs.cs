// Stand-in for the object-editor framework (host, plain stand-in): the data of a DataChanged event.
using System;

namespace ArchestraEditorFramework
{
    public class DataChangeEventArgs : EventArgs
    {
        public readonly object Item;
        public readonly object SubItem;
        public readonly object Value;

        public DataChangeEventArgs(object sItem, object SubItem, object sVal)
        {
            Item = sItem;
            this.SubItem = SubItem;
            Value = sVal;
        }
    }
}
