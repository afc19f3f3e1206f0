// Stand-in for the object-editor framework (host, plain stand-in): the events of a hosted control.
using System;

namespace ArchestraEditorFramework
{
    public delegate void InitializedEventHandler(object sender, EventArgs e);
    public delegate void AppliedEventHandler(object sender, EventArgs e);
    public delegate void ReturnKeyPressedEventHandler(object sender, EventArgs e);
    public delegate void EscapeKeyPressedEventHandler(object sender, EventArgs e);
    public delegate void DataChangedEventHandler(object sender, DataChangeEventArgs e);
}
