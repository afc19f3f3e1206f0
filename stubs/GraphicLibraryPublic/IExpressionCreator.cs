// Stand-in for the graphic runtime/editor's public host interfaces (ElleLix.Visualization.GraphicLibraryPublic): the site service that creates expressions.
namespace ElleLix.Visualization.GraphicLibraryPublic
{
    public interface IExpressionCreator
    {
        IExpression CreateExpression();
    }
}
