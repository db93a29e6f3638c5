/*
 * Shows the magazine and total ammo counts as plain integers in two text fields. SetAmmo updates
 * both fields, and each of the other setters updates one.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Core.Ui.Game
{
    public class HUDAmmoPanel : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI _magazineAmmoCount;
        [SerializeField]
        private TextMeshProUGUI _totalAmmoCount;

        public void SetAmmo(int magazineAmmoCount, int totalAmmoCount)
        {
            SetMagazineAmmo(magazineAmmoCount);
            SetTotalAmmo(totalAmmoCount);
        }

        /// <summary>
        /// Writes the number as int.ToString gives it, so 30 becomes "30" with no padding.
        /// </summary>
        public void SetMagazineAmmo(int magazine)
        {
            _magazineAmmoCount.text = magazine.ToString();
        }

        public void SetTotalAmmo(int totalAmmoCount)
        {
            _totalAmmoCount.text = totalAmmoCount.ToString();
        }
    }
}
