// Stand-in for the graphic runtime/editor's public host interfaces (ElleLix.Visualization.GraphicLibraryPublic): a client control the graphic runtime and editor host: set-up, configuration pages, expressions, translation and persistence.
using System.Collections.Generic;
using System.Xml;

namespace ElleLix.Visualization.GraphicLibraryPublic
{
    public interface IWellKnownClientControl
    {
        void Initialize(IGraphicSite site);
        ICustomConfigurationData[] CustomConfigurations { get; }
        bool HasErrors { get; }
        void Compile(ICompiledData compiledData);
        void GetExpressions(out List<IExpression> expressions);
        bool HasLocalizableContent { get; }
        void GetLocalizedContent(out Dictionary<int, string> content);
        void SetLocalizedContent(Dictionary<int, string> content);
        void GetStringsForSubstitution(out List<int> content);
        void Load(IBinaryReader reader);
        void Save(IBinaryWriter writer);
        void Load(XmlNode nodeIn);
        void Save(XmlDocument doc, XmlNode nodeIn);
    }
}
