/*
 * Plain mutable data holder for a rating row: name, rank, online flag and avatar.
 */
using UnityEngine;

namespace Core.Ui.Popups
{
    public class RatingPlayerItemModel
    {
        public string Name { get; set; }
        public int Rank { get; set; }
        public bool IsOnline { get; set; }
        public Sprite AvatarSprite { get; set; }
    }
}
