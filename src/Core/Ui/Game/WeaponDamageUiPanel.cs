/*
 * Shows floating damage numbers where PlayerController reports a hit. On each hit event the world
 * point is projected to the viewport and scaled to pixels. A pooled DamageTextItem is placed
 * there, faded out and moved away with DOTween, and then returned to the pool.
 */
using Core.Pool;
using DG.Tweening;
using FPS;
using GameCommonLibrary.MessagePackContent.World.Health;
using Core.Ui.Common;
using UnityEngine;
using Zenject;

namespace Core.Ui.Game
{
    public class WeaponDamageUiPanel : UiController
    {
        [SerializeField] 
        private DamageTextItem _textItemPrefab;
        [SerializeField] 
        private RectTransform _textItemsParent;

        private UnityPool<DamageTextItem> _damageTextPool;
        private UiCanvas UiCanvas { get; set; }
        private PlayerController PlayerController { get; set; }
        /// <summary>
        /// Zenject calls this injection method. The pool starts empty and creates items under
        /// _textItemsParent on demand.
        /// </summary>
        [Inject]
        private void Construct(UiCanvas canvas)
        {
            UiCanvas = canvas;
            _damageTextPool = new UnityPool<DamageTextItem>(InstantiateDamageTextItem, 0);
        }

        protected override void Start()
        {
            PlayerController = FindObjectOfType<PlayerController>();
            
            PlayerController.OnHit += OnPlayerHit;
            // Camera.main is looked up once here and reused for every hit.
            _camera = Camera.main;
        }

        protected override void OnDestroy()
        {
            PlayerController.OnHit -= OnPlayerHit;
        }

        private void OnPlayerHit(Vector3 hitPoint, HealthInfo healthInfo)
        {
            // The viewport z value, which is depth, is dropped when the point is passed on as a
            // Vector2.
            Vector3 viewportPoint = _camera.WorldToViewportPoint(hitPoint);
            ShowDamageInfoText(viewportPoint, healthInfo, 2f);
        }

        private Camera _camera;
        private void ShowDamageInfoText(Vector2 screenSpacePoint, HealthInfo healthInfo, float duration = 2)
        {
            // Viewport 0..1 is scaled by the window size. In a 1920x1080 window, (0.5, 0.5) becomes
            // (960, 540) as an anchored position.
            Vector2 spawnPointOnCanvas = FromViewportToCanvasSpace(screenSpacePoint);
            DamageTextItem textItem = _damageTextPool.Pop();
            // The label drifts up and to the right by its own width and height. An item 200 by 50
            // spawned at (960, 540) ends at (1160, 590).
            Vector2 endPointOnCanvas = spawnPointOnCanvas + textItem.RectTransform.rect.size;
            textItem.SetText(healthInfo.Health.ToString());
            textItem.RectTransform.anchoredPosition = spawnPointOnCanvas;

            textItem.CanvasGroup.DOFade(0, duration);
            // The fade and the move share the same duration. Only the move's completion returns
            // the item to the pool, where OnPoolPush hides it.
            textItem.RectTransform.DOAnchorPos(endPointOnCanvas, duration).OnComplete(() =>
            {
                _damageTextPool.Push(textItem);
            });
        }

        private DamageTextItem InstantiateDamageTextItem()
        {
            return Instantiate(_textItemPrefab, _textItemsParent);
        }

        private Vector2 FromViewportToCanvasSpace(Vector2 viewportPoint)
        {
            return new Vector2(viewportPoint.x * Screen.width, viewportPoint.y * Screen.height);
        }
    }
    
}
