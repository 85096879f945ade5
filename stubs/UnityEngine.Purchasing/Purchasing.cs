// Stand-in for Unity's UnityEngine.Purchasing: only imported by the scripts, so the namespace just exists.
namespace UnityEngine.Purchasing
{
    class PurchasingNamespace { }
}
