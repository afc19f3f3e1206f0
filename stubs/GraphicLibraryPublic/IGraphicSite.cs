// Stand-in for the graphic runtime/editor's public host interfaces (ElleLix.Visualization.GraphicLibraryPublic): the site the host gives a control: design or run time, and its services.
using System;

namespace ElleLix.Visualization.GraphicLibraryPublic
{
    public interface IGraphicSite
    {
        bool DesignMode { get; }
        object GetService(Type serviceType);
    }
}
