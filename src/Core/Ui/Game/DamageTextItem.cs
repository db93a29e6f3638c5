/*
 * Pooled floating damage label. Its owner sets the text, and its CanvasGroup is exposed for
 * fading.
 */
using Core.Pool;
using Core.Ui.Common;
using TMPro;
using UnityEngine;

namespace Core.Ui.Game
{
    public class DamageTextItem : UiController, IPoolable
    {
        [SerializeField]
        private TextMeshProUGUI _text;
        [SerializeField] 
        private CanvasGroup _canvasGroup;

        public CanvasGroup CanvasGroup => _canvasGroup;

        public void SetText(string damageText)
        {
            _text.text = damageText;
        }

        public void OnPoolPop()
        {
            gameObject.SetActive(true);
            // Restores full opacity, because the previous use faded the group to zero.
            CanvasGroup.alpha = 1;
        }

        public void OnPoolPush()
        {
            gameObject.SetActive(false);
        }
    }
}
