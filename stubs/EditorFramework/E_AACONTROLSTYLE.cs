// Stand-in for the object-editor framework (host, plain stand-in): the control-style flags.
// The hosted control uses only the numeric value, so no flag names are declared.
using System;

namespace ArchestraEditorFramework
{
    [Flags]
    public enum E_AACONTROLSTYLE
    {
    }
}
