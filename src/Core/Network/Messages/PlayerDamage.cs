/*
 * Sends a DamageInfoContainer under OperationCode.PlayerDamage; it derives from MessageBase
 * directly, so it takes no callback.
 */
using GameCommonLibrary.DataProtocolCode;
using GameCommonLibrary.MessagePackContent.World.Damage;

namespace Core.Network.Messages
{
    public class PlayerDamage : MessageBase<DamageInfoContainer>
    {
        
        public PlayerDamage(DamageInfoContainer data) : base(data)
        {
        }
        
        public override OperationCode RequestCode => OperationCode.PlayerDamage;
    }
}
