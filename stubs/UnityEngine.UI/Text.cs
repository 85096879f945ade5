// Stand-in for Unity's UnityEngine.UI.Text.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        public string text = "";
    }
}
