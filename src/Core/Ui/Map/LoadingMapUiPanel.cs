/*
 * Holds serialized links to the map controller, an overlay root and a loading text, and receives
 * the location service through Zenject injection. The class declares no methods beyond Construct.
 */
using Core.GPS;
using Core.Ui.Common;
using TMPro;
using UniRx;
using UnityEngine;
using Zenject;

namespace Core.Ui.Map
{
	public class LoadingMapUiPanel : UiController
	{
		#region Fields
		
		[SerializeField]
		private CustomMapController _mapController;
		
		[SerializeField]
		private RectTransform _overlayRoot;
	
		[SerializeField]
		private TextMeshProUGUI _loadingInfoText;
		#endregion
		
		#region Properties
		
		public ILocationService LocationService { get; private set; }
		#endregion
		
		#region Injections
		
		[Inject]
		private void Construct(ILocationService locationService)
		{
			LocationService = locationService;			
		}
		#endregion
	}
}
