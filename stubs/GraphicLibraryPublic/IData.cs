// Stand-in for the graphic runtime/editor's public host interfaces (ElleLix.Visualization.GraphicLibraryPublic): the value of an expression.
using System;

namespace ElleLix.Visualization.GraphicLibraryPublic
{
    public interface IData
    {
        aaDataType DataType { get; }
        bool IsArray { get; }
        Array Array { get; }
        int Integer { get; }
        float Float { get; }
        double Double { get; }
        string String { get; }
    }
}
