// Stand-in for TextMeshPro's text components (TMP_Text, TextMeshProUGUI): they keep the text they are given.
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        string value = "";
        public virtual string text { get => value; set => this.value = value; }
        public int maxVisibleCharacters { get; set; } = 99999;
        internal override string Label => value;
    }

    public class TextMeshProUGUI : TMP_Text { }
}
