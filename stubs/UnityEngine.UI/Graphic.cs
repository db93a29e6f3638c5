// Stand-in for UnityEngine.UI.Graphic, MaskableGraphic, Image and Text (Unity UI): they hold what they would
// draw (colour, sprite, fill, text); nothing is rendered.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color _color = Color.white;
        [SerializeField] private bool _raycastTarget = true;

        public virtual Color color
        {
            get => _color;
            set => _color = value;
        }

        public virtual bool raycastTarget
        {
            get => _raycastTarget;
            set => _raycastTarget = value;
        }
    }

    // Not abstract here (unlike Unity), so a serialized MaskableGraphic field can be made by Resources.Load.
    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        [SerializeField] private Sprite _sprite;
        [SerializeField] private float _fillAmount = 1f;

        public Sprite sprite
        {
            get => _sprite;
            set => _sprite = value;
        }

        /// <summary>0..1; values outside are clamped.</summary>
        public float fillAmount
        {
            get => _fillAmount;
            set => _fillAmount = Mathf.Clamp01(value);
        }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] private string _text = String.Empty;

        public virtual string text
        {
            get => _text;
            set => _text = value ?? String.Empty;
        }
    }
}
