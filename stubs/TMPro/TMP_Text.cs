// Stand-in for TMPro.TMP_Text and TextMeshProUGUI (TextMesh Pro): text components that hold their text
// and colour (Graphic.color); nothing is rendered.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] private string _text = String.Empty;

        public virtual string text
        {
            get => _text;
            set => _text = value ?? String.Empty;
        }
    }

    public class TextMeshProUGUI : TMP_Text { }
}
