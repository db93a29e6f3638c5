/*
 * Plays the configured sound on the UI channel each time the Button on the same GameObject is
 * clicked. The listener is added on enable and removed on disable, and the sound manager comes
 * from Zenject injection.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Core.Sound
{
    public sealed class SoundButton : MonoBehaviour
    {
        [SerializeField] private SoundType _soundType = SoundType.Click;
        
        private ISoundManager _soundManager;
        private Button _button;

        [Inject]
        private void Construct(ISoundManager soundManager)
        {
            _soundManager = soundManager;
        }

        private void OnEnable()
        {
            // Looked up on every enable; a Button must be present on this GameObject.
            _button = GetComponent<Button>();
            _button.onClick.AddListener(OnClicked);
        }

        private void OnDisable()
        {
            _button.onClick.RemoveListener(OnClicked);
        }

        private void OnClicked()
        {
            _soundManager.Play(_soundType, AudioChannel.Ui);
        }
    }
}
