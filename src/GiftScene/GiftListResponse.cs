/*
 * Describes the JSON reply that lists gifts. JsonFx fills Gifts from the "gifts" key, and each
 * Gift carries the same fields as a claimed gift, without extra results.
 */
using Pathfinding.Serialization.JsonFx;

namespace GiftScene
{
	public class GiftListResponse : SyncResponse
	{
		[JsonName("gifts")]
		public Gift[] Gifts;

		public class Gift
		{
			[JsonName("id")]
			public int Id { get; set; }
			
			[JsonName("type")]
			public int Type { get; set; }
			
			[JsonName("value")]
			public int Value { get; set; }
			
			[JsonName("quantity")]
			public int Quantity { get; set; }

			[JsonName("expireAt")]
			public int ExpireAt { get; set; }
			
			[JsonName("msg")]
			public string Msg { get; set; }
			
			[JsonName("receivedAt")]
			public int ReceivedAt { get; set; }
		}
	}
}
