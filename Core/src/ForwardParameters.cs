/*
 * Holds the scheme, host and port that RequestUtils.CreateForwardParameters captures and
 * RequestUtils.Forward writes onto another URI.
 */
namespace Core
{
    public class ForwardParameters
    {
        public string scheme;
        public string host;
        public int port;

        public ForwardParameters(string scheme, string host, int port)
        {
            this.scheme = scheme;
            this.host = host;
            this.port = port;
        }
    }
}
