// Stand-in for TextMesh Pro (TMPro): what the renderer would draw.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text = "";
    }
}
