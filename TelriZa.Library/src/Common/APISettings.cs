/*
 * Connection settings for the API: scheme, host, port and return URI, plus either a fixed bearer
 * token or an async GetToken callback that produces one.
 */
using System;
using System.Threading.Tasks;

namespace TelriZa.Library.Common
{
    public class APISettings
    {
        public string Scheme { get; set; }

        public string Host { get; set; }

        public string ReturnUri
        {
            get; set;
        }

        public string PortNo { get; set; }

        public string BearerToken { get; set; }

        public Func<Task<string>> GetToken { get; set; }
    }
}
