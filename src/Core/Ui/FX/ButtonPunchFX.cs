/*
 * Plays a DOTween punch-scale on its own transform each time the Button on the same GameObject is
 * clicked.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Core.Ui.FX
{
    public class ButtonPunchFX : MonoBehaviour
    {
        [SerializeField]
        private Vector2 _punchValue = new Vector2(0.1f, 0.1f);
        [SerializeField]
        private float _duration = 0.2f;
        [SerializeField]
        private int _vibrato = 10;
        [SerializeField]
        private float _elasticity = 1;
        
        private Button _button;
        private Transform _transform;

        private void Start()
        {
            _transform = transform;
        }

        /// <summary>
        /// Adding the listener here and removing it in OnDisable keeps exactly one listener while
        /// the component is enabled. A Button must be on this GameObject.
        /// </summary>
        private void OnEnable()
        {
            _button = GetComponent<Button>();
            _button.onClick.AddListener(OnClicked);
        }

        private void OnDisable()
        {
            _button.onClick.RemoveListener(OnClicked);
        }

        private void OnClicked()
        {
            // With the default values the scale kicks by 0.1 on x and y and shakes 10 times over
            // 0.2 seconds.
            _transform.DOPunchScale(_punchValue, _duration, _vibrato, _elasticity);
        }
    }
}
