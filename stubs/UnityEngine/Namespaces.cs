// Stand-in for engine namespaces that src imports but uses nothing from.
namespace UnityEngine.EventSystems { internal static class NamespaceMarker { } }
namespace UnityEngine.Networking { internal static class NamespaceMarker { } }
namespace UnityEngine.Serialization { internal static class NamespaceMarker { } }
