// Stand-ins for Unity namespaces that the scripts import without using a member of them.
namespace UnityEngine.Analytics { public static class Analytics { } }
namespace UnityEngine.Assertions.Must { public static class MustExtensions { } }
namespace UnityEngine.Networking.NetworkSystem { public class EmptyMessage { } }
