// Stand-in for the graphic runtime/editor's public host interfaces (ElleLix.Visualization.GraphicLibraryPublic): the site service that names the object holding the control.
namespace ElleLix.Visualization.GraphicLibraryPublic
{
    public interface IContainerHost
    {
        void GetFullyQualifiedName(out string name);
    }
}
