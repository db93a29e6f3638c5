/*
 * Empty popup that item views show while a request is pending.
 */
using Core.Ui.Common;
using UnityEngine;

namespace Core.Ui.Popups
{
    public sealed class LoadingDataPopup : UiPopupController
    {
    }
}
