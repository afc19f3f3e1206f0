// Start of 003: does the platform's part for the runtime primitive that deploys an application
// folder to this node, and no more: the deployment step (GetPrimitiveInfo2 and the files its resource lists) first.
// Usage: RuntimePrimitiveHost.exe <SHARE> <ROOT> [TAGNAME] [--viewer] [--deny] [--refuse-notify N]
//   SHARE   the application folder as the configuration node shares it (the copy's source)
//   ROOT    this node's framework root; the application is deployed to ROOT/TAGNAME
//   --viewer         a viewer of the application runs on this node
//   --deny           the user who undeploys has no permission
//   --refuse-notify  the platform refuses the first N completion notifications
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Threading;
using ArchestrA.MessageExchange;
using Archestra.Visualization.InTouchViewAppRuntimePrimitive;
using ElleLix.Core;

namespace RuntimePrimitiveHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            List<string> arguments = new List<string>(args);
            bool viewer = arguments.Remove("--viewer");
            bool deny = arguments.Remove("--deny");
            int refuse = 0;
            int option = arguments.IndexOf("--refuse-notify");
            if (option >= 0)
            {
                refuse = int.Parse(arguments[option + 1]);
                arguments.RemoveRange(option, 2);
            }
            if (arguments.Count < 2)
            {
                Console.WriteLine("Usage: RuntimePrimitiveHost.exe <SHARE> <ROOT> [TAGNAME] [--viewer] [--deny] [--refuse-notify N]");
                return 2;
            }
            string share = Path.GetFullPath(arguments[0]);
            string root = Path.GetFullPath(arguments[1]);
            string tagname = arguments.Count > 2 ? arguments[2] : "VIEWAPP1";

            Node.Configure(root, 1);
            RuntimeSite site = new RuntimeSite();
            site.Values["2.106"] = RuntimeSite.Value(tagname);
            site.Values["100.101"] = RuntimeSite.Value(share);
            site.Values["101.104"] = RuntimeSite.Value(0);
            MxConnection connection = new MxConnection { WritesToRefuse = refuse };
            SecurityChecker checker = new SecurityChecker();
            Guid token = Guid.NewGuid();
            if (!deny)
                checker.GrantedTokens.Add(token);
            Semaphore viewerRunning = viewer ? new Semaphore(1, 1, @"Global\Viewer:" + tagname.ToLower()) : null;

            aaInTouchViewAppRuntime primitive = new aaInTouchViewAppRuntime();
            string primitiveFile, resourceName;
            ((IPrimitiveDeployment2)primitive).GetPrimitiveInfo2(out primitiveFile, out resourceName);
            Console.WriteLine("Deployment info: file {0}, resource {1}", primitiveFile, resourceName);
            using (Stream stream = Assembly.LoadFrom(primitiveFile).GetManifestResourceStream(resourceName))
            using (ResourceReader reader = new ResourceReader(stream))
                foreach (DictionaryEntry entry in reader)
                    Console.WriteLine("  {0} = {1}", entry.Key, entry.Value);
            primitive.Initialize(100, site);
            tagPlatformRegistrationInformation platform = new tagPlatformRegistrationInformation { platformName = "PLATFORM1" };
            tagClusterRegistrationInformation cluster = new tagClusterRegistrationInformation();
            primitive.Startup(connection, checker, ref platform, ref cluster);

            Console.WriteLine("SetHandler(105) = true: {0}", Set(primitive, 105, RuntimeSite.Value(true)));
            for (int scan = 1; scan <= 240; scan++)
            {
                Console.WriteLine("Scan {0}", scan);
                primitive.Execute();
                if (connection.Delivered.Count > 0 && !site.Values["100.102"].GetBoolean())
                    break;
                Thread.Sleep(500);
            }

            string destination = Path.Combine(root, tagname);
            Console.WriteLine("Files in {0}:", destination);
            if (Directory.Exists(destination))
                foreach (string file in Directory.GetFiles(destination, "*", SearchOption.AllDirectories))
                    Console.WriteLine("  {0}", file.Substring(destination.Length + 1));

            Console.WriteLine("SetHandler(104) = {0}: {1}", token, Set(primitive, 104, RuntimeSite.Value(token.ToString())));
            Console.WriteLine("Undeploy response: {0}", site.SetOut);
            Console.WriteLine("{0} {1}", destination, Directory.Exists(destination) ? "kept" : "removed");
            Console.WriteLine("Application list: {0}", File.Exists(Node.AppListPath) ? File.ReadAllText(Node.AppListPath).Trim() : "none");

            primitive.Shutdown();
            primitive.Dispose();
            if (viewerRunning != null)
                viewerRunning.Dispose();
            return 0;
        }

        /// <summary>An attribute write from an MX API call, as the platform hands it to the primitive.</summary>
        public static string Set(aaInTouchViewAppRuntime primitive, short attributeId, IMxValue value)
        {
            AttributeHandle handle = new AttributeHandle { shPrimitiveId = 100, shAttributeId = attributeId, shPropertyId = 10, shIndex1 = -1 };
            SetInfo info = new SetInfo { callContext = ECALLCONTEXTFLAG.MX_API_CALL };
            MxStatus status = new MxStatus();
            primitive.SetHandler(ref handle, ref info, value, ref status);
            return status.success == 1 ? "ok" : string.Format("{0} 0x{1:x}", status.Category, status.detail);
        }
    }
}
