// Stand-in for the Windows COM type library NetFwTypeLib (Windows Firewall). It only declares the
// types MainViewModel's firewall step uses; the firewall objects themselves come from Windows
// (Type.GetTypeFromProgID), and only the real type library can be cast to from them.
using System.Collections;

namespace NetFwTypeLib
{
    public enum NET_FW_ACTION_
    {
        NET_FW_ACTION_ALLOW
    }

    public enum NET_FW_RULE_DIRECTION_
    {
        NET_FW_RULE_DIR_IN
    }

    public enum NET_FW_IP_PROTOCOL_
    {
        NET_FW_IP_PROTOCOL_UDP = 17
    }

    public interface INetFwRule
    {
        string Name { get; set; }
        string Description { get; set; }
        string ApplicationName { get; set; }
        int Protocol { get; set; }
        NET_FW_RULE_DIRECTION_ Direction { get; set; }
        string InterfaceTypes { get; set; }
        bool Enabled { get; set; }
        NET_FW_ACTION_ Action { get; set; }
    }

    public interface INetFwRules : IEnumerable
    {
        void Add(INetFwRule rule);

        void Remove(string name);
    }

    public interface INetFwPolicy2
    {
        INetFwRules Rules { get; }
    }
}
