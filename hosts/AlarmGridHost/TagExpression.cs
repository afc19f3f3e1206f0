// Start of 005: an expression the runtime site evaluates: a reference looked up in the tag file. A reference the
// file does not name is an error after Compile; its quality is Bad and it has no value.
using ElleLix.Visualization.GraphicLibraryPublic;

namespace AlarmGridHost
{
    public class TagExpression : IExpression
    {
        private readonly RuntimeSite site;

        public TagExpression(RuntimeSite site)
        {
            this.site = site;
        }

        public string ExpressionString { get; set; }

        public bool HasError { get; private set; }

        // "value[|quality]" from the tag file, or null.
        internal string Text => site.Lookup(ExpressionString);

        public IData Value => Text == null ? null : new TagValue(Text);

        public IQuality Quality => new TagValue(Text ?? "|Bad");

        public void Compile(ICompiledData compiledData) => HasError = Text == null;
    }
}
