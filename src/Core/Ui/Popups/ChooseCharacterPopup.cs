/*
 * Presents character classes as pages laid out side by side, which the player steps through with
 * next and previous buttons before submitting the class of the page on screen. One index drives
 * three things: the tweened scroll of the pages' parent, the current page reference and which
 * arrow buttons are interactable. Choosing disables the choose button, opens a loading popup and
 * asks the player data context to apply the class. When its callback fires, both popups close
 * whatever the result.
 */
using System.Collections.Generic;
using System.Linq;
using Core.Player;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Core.Ui.Popups
{
    public sealed class ChooseCharacterPopup : UiPopupController
    {
        [SerializeField] private List<CharacterClassPage> _classPages;
        [SerializeField] private Button _nextClassButton;
        [SerializeField] private Button _previousClassButton;
        [SerializeField] private Button _chooseClassButton;
        [SerializeField] private RectTransform _pagesParentTransform;
        private float _movePageDuration = 1f;
        private int _currentPageIndex;
        private CharacterClassPage _currentPage;
        private PlayerDataContext _playerContext;

        [Inject]
        private void Construct(PlayerDataContext playerContext)
        {
            _playerContext = playerContext;
        }

        protected override void Start()
        {
            // FirstOrDefault leaves the page null when the list is empty. No initial move is made,
            // so the parent's starting position stands for page 0.
            _currentPage = _classPages.FirstOrDefault();
            _currentPageIndex = 0;

            _chooseClassButton.onClick.AddListener(OnChooseClassClicked);
            _nextClassButton.onClick.AddListener(OnNextClassClicked);
            _previousClassButton.onClick.AddListener(OnPreviousClassClicked);
            
            // With a single page, both arrows end up disabled here.
            UpdatePageButtons();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            _chooseClassButton.onClick.RemoveAllListeners();
            _nextClassButton.onClick.RemoveAllListeners();
            _previousClassButton.onClick.RemoveAllListeners();
        }

        private void MovePageToScreen(int pageIndex)
        {
            // Pages sit one parent-width apart, so page i is shown by shifting the parent left by
            // i widths; e.g. width 800 and index 2 gives x = -1600.
            var newPagePos = new Vector2(-1f * _pagesParentTransform.rect.width * pageIndex, 0);
            _pagesParentTransform.DOAnchorPos(newPagePos, _movePageDuration).SetEase(Ease.InOutBack);
        }

        private void OnNextClassClicked()
        {
            // Repeats the button's interactable rule, so a click arriving on the last page changes
            // nothing.
            if (_currentPageIndex >= _classPages.Count - 1)
            {
                return;
            }
            
            _nextClassButton.transform.DOPunchScale(new Vector3(0.5f, 0.5f), 0.2f, 10, 1f);
            _currentPageIndex++;
            _currentPage = _classPages[_currentPageIndex];
            MovePageToScreen(_currentPageIndex);
            UpdatePageButtons();
        }

        private void OnPreviousClassClicked()
        {
            if (_currentPageIndex <= 0)
            {
                return;
            }
            
            _previousClassButton.transform.DOPunchScale(new Vector3(0.5f, 0.5f), 0.2f, 10, 1f);
            _currentPageIndex--;
            _currentPage = _classPages[_currentPageIndex];
            MovePageToScreen(_currentPageIndex);
            UpdatePageButtons();
        }

        private void UpdatePageButtons()
        {
            _nextClassButton.interactable = _currentPageIndex < _classPages.Count - 1;
            _previousClassButton.interactable = _currentPageIndex > 0;
        }

        private void OnChooseClassClicked()
        {
            _chooseClassButton.transform.DOPunchScale(new Vector3(0.1f, 0.1f), 0.2f, 10, 1f);
            // Disabled before the request so further clicks can't send another choice while this
            // one is pending.
            _chooseClassButton.interactable = false;
                
            var loadingPopup = OpenPopup<LoadingDataPopup>();
            // The bool result is ignored: success and failure both close the loading popup and
            // this one.
            System.Action<bool> chooseCharacterCallback = b =>
            {
                loadingPopup.ClosePopup();
                ClosePopup();
            };

            _playerContext.ChooseCharacterClass(_currentPage.CharacterType, chooseCharacterCallback);
        }
    }
}
