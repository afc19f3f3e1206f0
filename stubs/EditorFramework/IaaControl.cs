// Stand-in for the object-editor framework (host, plain stand-in): the contract of a control that
// an editor form hosts and feeds with attribute values.
namespace ArchestraEditorFramework
{
    public interface IaaControl
    {
        void Initialize(aaBaseEditorForm ParentForm);
        void DataChange(object sItem, object SubItem, object sVal);
        void Apply();
        void EditorLoaded();
        E_AACONTROLSTYLE GetControlStyle();
        string GetName();
        void SetReadOnly();
        void Close();
    }
}
