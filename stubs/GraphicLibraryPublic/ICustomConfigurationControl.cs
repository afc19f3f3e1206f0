// Stand-in for the graphic runtime/editor's public host interfaces (ElleLix.Visualization.GraphicLibraryPublic): a configuration page the editor shows, checks and commits or cancels.
namespace ElleLix.Visualization.GraphicLibraryPublic
{
    public interface ICustomConfigurationControl
    {
        bool HasErrors { get; }
        void Initialize(ICustomConfigurationSite editorSite);
        void UpdateThemeColors();
        void Validate();
        void Commit();
        void Cancel();
        void Clear();
    }
}
