// A stand-in for TextMeshPro, not that product: a text component that keeps its text, with
// nothing drawn.
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text;

        public void SetText(string sourceText)
        {
            text = sourceText;
        }
    }
}
