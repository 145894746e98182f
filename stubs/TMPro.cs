// Stand-in for TextMeshPro's UI text, not TextMeshPro: only the text that the scripts set.
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text;
    }
}
