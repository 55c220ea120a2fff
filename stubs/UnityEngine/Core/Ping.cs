// Stand-in for the engine's Ping type (InternetPing only declares a field of it).
namespace UnityEngine
{
    public sealed class Ping
    {
        public Ping(string address) { ip = address; }
        public string ip { get; private set; }
    }
}
