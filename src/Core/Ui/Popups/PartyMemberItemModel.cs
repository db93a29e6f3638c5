/*
 * Immutable pairing of a party member's info with the sprite used as that member's avatar in a
 * PartyMemberItem.
 */
using GameCommonLibrary.MessagePackContent.User.Party;
using UnityEngine;

namespace Core.Ui.Popups
{
    public sealed class PartyMemberItemModel
    {
        public readonly PartyMemberInfo Info;
        public readonly Sprite AvatarSprite;

        public PartyMemberItemModel(PartyMemberInfo info, Sprite avatar)
        {
            Info = info;
            AvatarSprite = avatar;
        }
    }
}
