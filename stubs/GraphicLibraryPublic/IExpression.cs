// Stand-in for the graphic runtime/editor's public host interfaces (ElleLix.Visualization.GraphicLibraryPublic): an expression the host evaluates (a reference such as a tag name).
namespace ElleLix.Visualization.GraphicLibraryPublic
{
    public interface IExpression
    {
        string ExpressionString { get; set; }
        bool HasError { get; }
        IData Value { get; }
        IQuality Quality { get; }
        void Compile(ICompiledData compiledData);
    }
}
