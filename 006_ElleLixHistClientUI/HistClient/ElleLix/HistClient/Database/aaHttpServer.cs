using System;

namespace ElleLix.HistClient.Database
{
    /// <summary>
    /// A historian server reached over HTTP(S). Its name is a host name or a full address.
    /// </summary>
    public class aaHttpServer : aaServer
    {
        public aaHttpServer(string name)
            : base(name)
        {
        }

        public override bool UseHttp
        {
            get { return true; }
        }

        public override string BaseURLAddress
        {
            get
            {
                string name = Name ?? string.Empty;
                if (name.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || name.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                {
                    return name;
                }
                return "https://" + name + "/";
            }
        }

        /// <summary>
        /// Whether the server runs on the customer's premises. The servers this client reaches
        /// are the plant's own; it has no connection to a cloud historian service.
        /// </summary>
        public bool isOnPrem
        {
            get { return true; }
        }

        protected override string HostName
        {
            get
            {
                Uri address;
                return Uri.TryCreate(BaseURLAddress, UriKind.Absolute, out address) ? address.Host : null;
            }
        }
    }
}
