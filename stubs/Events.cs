// Stand-in for Unity's UnityEngine.Events: the scripts import the namespace and use none of its members;
// this marker only makes the namespace exist.
namespace UnityEngine.Events
{
    internal static class NamespaceMarker { }
}
