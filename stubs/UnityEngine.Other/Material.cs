// Stand-in for Unity's Material (no shader; the host makes blank ones and names them).
namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;

        public Material() { }
        public Material(Material source) { name = source.name; color = source.color; }
    }
}
