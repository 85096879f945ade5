/*
 * Class-only attribute that carries a display name; each modifier type here is tagged with one.
 */
using UnityEngine;

namespace UnityEngine.UI.ProceduralImage
{

    [System.AttributeUsage(System.AttributeTargets.Class)]
    public class ModifierID : System.Attribute
    {
        string name;
        public ModifierID(string name) { this.name = name; }

        public string Name { get { return name; } }
    }
}
