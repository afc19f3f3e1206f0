// Start of 004: does the package engine's part for WidgetPackage and no more.
// Usage: WidgetPackageHost.exe <primitive full name> <definition text>
using System;
using ArchestrA.MessageExchange;
using ElleLix.Core;
using ElleLix.Visualization.WidgetPackage;

namespace WidgetPackageHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Missing arguments fall back to Widget1 and an empty VisualElement definition.
            string fullName = args.Length > 0 ? args[0] : "Widget1";
            string definition = args.Length > 1 ? args[1] : "<VisualElement />";
            // The same id goes to the site and to Initialize, so GetPrimitiveShape answers the
            // package with the site.
            const short primitiveId = 7;
            PackageSite site = new PackageSite(primitiveId, fullName);
            WidgetPackage package = new WidgetPackage();
            package.Initialize(primitiveId, site);

            // These handles are built directly rather than issued by the site's
            // GetAttributeHandle.
            foreach (short id in new short[] { 100, 105 })
            {
                MxValueClass value = new MxValueClass();
                value.PutString(definition);
                AttributeHandle handle = new AttributeHandle { shPrimitiveId = primitiveId, shAttributeId = id };
                Console.WriteLine("SetHandler({0})", id);
                // Only an ArgumentException is caught and reported, and the loop then goes on to
                // the next id; any other exception ends the program.
                try
                {
                    Console.WriteLine("SetHandler({0}) returned \"{1}\"", id, package.SetHandler(ref handle, value));
                }
                catch (ArgumentException ex)
                {
                    // The package releases the value as a COM object; there is no COM runtime here.
                    Console.WriteLine("SetHandler({0}): no COM runtime to release the value ({1})", id, ex.Message);
                }
            }

            // After both sets come Validate, then migration, then one event, with Dispose last.
            Console.WriteLine("Validate() = {0}", package.Validate());
            bool autoMigrate;
            package.MigratePrimitive(site, primitiveId, out autoMigrate);
            Console.WriteLine("MigratePrimitive: autoMigrateChildPrimitives = {0}", autoMigrate);
            package.HandleEvent(1, null);
            package.Dispose();
            return 0;
        }
    }
}
