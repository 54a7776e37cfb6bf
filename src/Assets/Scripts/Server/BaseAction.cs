/*
 * Base for actions whose header is a protobuf MessagePack. SetActionHead copies the message,
 * session and user IDs from Head, adds this action's ID, serializes the header into the head
 * buffer and sets the body data to null.
 */
using Newtonsoft.Json;
using GameRanking.Pack;

namespace Assets.Scripts.Server
{
	/// <summary>
    /// 请求处理基础类
	/// </summary>
	public abstract class BaseAction : GameAction
    {
		protected BaseAction(int actionId)
            : base(actionId)
        {
        }

        protected override void SetActionHead(NetWriter writer)
        {
            MessagePack msgHeader = new MessagePack();
            msgHeader.MsgId = Head.MsgId;
            msgHeader.ActionId = this.ActionId;
            msgHeader.SessionId = Head.SessionId;
            msgHeader.UserId = Head.UserId;

            byte[] headBuffer = ZyGames.Framework.Common.Serialization.ProtoBufUtils.Serialize(msgHeader, true);
            writer.SetHeadBuffer(headBuffer);
            writer.SetBodyData(null);
        }
    }
}
