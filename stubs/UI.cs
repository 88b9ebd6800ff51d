// Stand-in for Unity's UI components (UnityEngine.UI): they hold their values and draw nothing.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour
    {
        public float fillAmount = 1;
    }

    public class Slider : MonoBehaviour
    {
        public float value, minValue, maxValue = 1;
    }

    public class Button : MonoBehaviour { }
}
