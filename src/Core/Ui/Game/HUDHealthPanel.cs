/*
 * Displays a health value as a whole number in a single text field.
 */
using TMPro;
using UnityEngine;

namespace Core.Ui.Game
{
    public class HUDHealthPanel : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI _healthCountText;

        public void SetHealth(int healthCount)
        {
            _healthCountText.text = healthCount.ToString();
        }
    }
}
