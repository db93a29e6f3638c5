/*
 * A page that exposes its character class and description text, both set in the Inspector, as
 * read-only properties for other UI code.
 */
using Core.Ui.Common;
using GameCommonLibrary.MessagePackContent.User.Character;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Core.Ui.Popups
{
	public sealed class CharacterClassPage : UiController
	{
		#region Fields
		
		[SerializeField]
		private CharacterType _characterType;
		#endregion
		
		#region Properties
		public TextMeshProUGUI DescriptionText => _descriptionText;
        
		public CharacterType CharacterType => _characterType;
		
		[SerializeField]
		private TextMeshProUGUI _descriptionText = default;
		#endregion
	}
}
