/*
 * Exercises WidgetPackage against a PackageSite test host that keeps written attribute values in
 * its Values dictionary. Each test creates a package and initialises it with primitive id 7 and a
 * site. It then sends attribute writes through SetHandler using the Set helper. Ids 100 and 105
 * forward the definition string to the site under a full-name-based attribute, while 101 to 104
 * write nothing. SetHandler returns an empty string for both the forwarded and the ignored writes.
 */
using System;
using System.IO;
using ArchestrA.MessageExchange;
using ElleLix.Core;
using ElleLix.Visualization.WidgetPackage;
using WidgetPackageHost;
using Xunit;

namespace HmiSuite.Tests.WidgetPackage
{
    public class WidgetPackageTests
    {
        private static PackageSite NewSite(string fullName)
        {
            // The site's log goes to TextWriter.Null, so its output is discarded.
            return new PackageSite(7, fullName) { Log = TextWriter.Null };
        }

        private static IMxValue Definition(string text)
        {
            // The definition travels as an MX value holding a string.
            MxValueClass value = new MxValueClass();
            value.PutString(text);
            return value;
        }

        private static string Set(ElleLix.Visualization.WidgetPackage.WidgetPackage package, short id, IMxValue value)
        {
            // The primitive id 7 matches the one passed to Initialize.
            AttributeHandle handle = new AttributeHandle { shPrimitiveId = 7, shAttributeId = id };
            return package.SetHandler(ref handle, value);
        }

        [Theory]
        [InlineData("Area1.Widget1", "Area1.Widget1._VisualElementDefinition")]
        [InlineData("", "_VisualElementDefinition")]
        [InlineData(null, "_VisualElementDefinition")]
        public void DefinitionChangedIsForwardedUnderTheFullName(string fullName, string attribute)
        {
            // An empty or null full name drops the prefix and its dot, leaving only
            // _VisualElementDefinition, as the inline data shows.
            PackageSite site = NewSite(fullName);
            var package = new ElleLix.Visualization.WidgetPackage.WidgetPackage();
            package.Initialize(7, site);

            Assert.Equal("", Set(package, 100, Definition("def-v1")));
            Assert.Equal("def-v1", site.Values[attribute].GetString());
        }

        [Fact]
        public void GraphicDefinitionIsForwardedUnderTheCachedName()
        {
            PackageSite site = NewSite("Widget1");
            var package = new ElleLix.Visualization.WidgetPackage.WidgetPackage();
            package.Initialize(7, site);
            // Renaming the site after Initialize shows that id 105 uses the name read at
            // initialisation, not the current one.
            site.FullName = "Renamed";

            // The value is written first; releasing it as a COM object then fails without COM.
            Assert.Throws<ArgumentException>(() => Set(package, 105, Definition("def-v2")));
            // The value was already stored when the exception came, and under the original name
            // Widget1.
            Assert.Equal("def-v2", site.Values["Widget1._VisualElementDefinition"].GetString());
            Assert.False(site.Values.ContainsKey("Renamed._VisualElementDefinition"));
        }

        [Fact]
        public void OtherAttributesAreIgnored()
        {
            PackageSite site = NewSite("Widget1");
            var package = new ElleLix.Visualization.WidgetPackage.WidgetPackage();
            package.Initialize(7, site);
            // Ids 101 through 104 each return an empty string and store nothing.
            for (short id = 101; id <= 104; id++)
                Assert.Equal("", Set(package, id, Definition("x")));
            Assert.Empty(site.Values);
        }

        [Fact]
        public void ValidateAndMigrate()
        {
            var package = new ElleLix.Visualization.WidgetPackage.WidgetPackage();
            package.Initialize(7, NewSite("Widget1"));
            Assert.Equal(EPACKAGESTATUS.ePackageGood, package.Validate());
            bool autoMigrate = true;
            package.MigratePrimitive(NewSite("Old"), 3, out autoMigrate);
            Assert.False(autoMigrate);
        }
    }
}
