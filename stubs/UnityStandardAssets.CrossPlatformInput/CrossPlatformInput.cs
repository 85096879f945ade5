// Stand-in for Unity Standard Assets' CrossPlatformInput: only imported by the scripts, so the namespace just exists.
namespace UnityStandardAssets.CrossPlatformInput
{
    class CrossPlatformInputNamespace { }
}
