// Stand-in for Unity's UI package (UnityEngine.UI): not Unity, plain components holding what the scripts set.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
    }

    public class Image : MonoBehaviour
    {
        float fill = 1;
        public Color color { get; set; } = Color.white;
        public float fillAmount { get => fill; set => fill = Math.Clamp(value, 0, 1); }
    }

    public class Button : MonoBehaviour
    {
        public UnityEvent onClick { get; } = new UnityEvent();
    }

    public class Toggle : MonoBehaviour { }
}
