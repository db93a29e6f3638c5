/*
 * Owns the persistent UI canvas, the current scene's UI controller and a stack of open popups. It
 * creates each one from a prefab and injects its dependencies through Zenject. Popup prefabs come
 * from UiSettings and are keyed by their component type, so OpenPopup<T> finds a prefab only when
 * T is that exact type. Popups close in reverse opening order, since ClosePopup removes whichever
 * popup was opened most recently.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core.Logging;
using UnityEngine;
using Zenject;

namespace Core.Ui
{
	public sealed class UiManager
	{
		private readonly Dictionary<Type, UiPopupController> _bindedPopups;
		private readonly Stack<UiPopupController> _openedPopups;
		private readonly DiContainer _diContainer;
		private readonly UiSettings _uiSettings;
		public UiCanvas UiCanvas { get; private set; }

		public UiSceneController CurrentSceneController { get; private set; }

		public UiManager(UiSettings uiSettings, DiContainer diContainer)
		{
			_uiSettings = uiSettings;
			_diContainer = diContainer;
			_openedPopups = new Stack<UiPopupController>();
			_bindedPopups = new Dictionary<Type, UiPopupController>();

			InstantiateUICanvas();
			BindPopupsFromSettings();
		}

		private void InstantiateUICanvas()
		{
			UiCanvas = GameObject.Instantiate(_uiSettings.UICanvas);
			// The canvas survives scene loads, so it is created once and shared with later code
			// through a single DI binding.
			GameObject.DontDestroyOnLoad(UiCanvas.gameObject);
			_diContainer.Bind<UiCanvas>().FromInstance(UiCanvas).AsSingle();
			_diContainer.InjectGameObject(UiCanvas.gameObject);
		}

		private void BindPopupsFromSettings()
		{
			foreach (UiPopupController popup in _uiSettings.UiPopups)
			{
				// Add throws if two prefabs have the same type, and a null entry throws on
				// GetType.
				_bindedPopups.Add(popup.GetType(), popup);
			}
		}

		public void RegisterUISceneController(UiSceneController uiController)
		{
			// Unity's object comparison treats a destroyed controller as null, so a new controller
			// can register once the old one's destruction has completed.
			if (CurrentSceneController != null)
			{
				UniLogger.LogError(UniLogCategory.UserInterface,
					$"UIScene controller already exists. Type: {CurrentSceneController.GetType().Name}.");
				return;
			}

			uiController = GameObject.Instantiate(uiController, UiCanvas.SceneControllerContainer);
			_diContainer.InjectGameObject(uiController.gameObject);
			CurrentSceneController = uiController;
			UniLogger.Log(UniLogCategory.UserInterface,
				$"UiSceneController of type {uiController.GetType().Name} registered.");
		}

		public T OpenPopup<T>() where T : UiPopupController
		{
			UiPopupController popup = null;
			if (!_bindedPopups.TryGetValue(typeof(T), out popup))
			{
				UniLogger.LogError(UniLogCategory.UserInterface, $"UIPopup of type {typeof(T).Name} not found.");
				return null;
			}

			popup = GameObject.Instantiate(popup, UiCanvas.PopupContainer);
			_diContainer.InjectGameObject(popup.gameObject);
			UniLogger.Log(UniLogCategory.UserInterface, $"UIPopup of type {typeof(T).Name} opened.");
			_openedPopups.Push(popup);
			popup.OpenPopup();
			return (T) popup;
		}

		public void ClosePopup()
		{
			// Pop throws InvalidOperationException when no popup is open.
			var popup = _openedPopups.Pop();
			GameObject.Destroy(popup.gameObject);
		}

		public void DisposeSceneUi()
		{
			while (_openedPopups.Any())
			{
				var popup = _openedPopups.Peek();
				popup.ClosePopup();
			}

			if (CurrentSceneController != null)
				GameObject.Destroy(CurrentSceneController.gameObject);
		}

	}
}
