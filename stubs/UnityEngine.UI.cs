// Stand-in for Unity's UI package (UnityEngine.UI): what the renderer would draw.
namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour
    {
        public float value;
    }
}
