// Stand-in for Unity's UnityEngine.UI.Graphic: the colour shared by Text and Image.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
    }
}
