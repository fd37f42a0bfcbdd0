/*
 * Builds a small MasterData by hand and checks it three ways: a round trip through the binary
 * Thrift protocol, reward lookup by reward id, and the capturable-enemy and key-value queries once
 * the tables are stored in the model manager. Tables() gives each test a fresh copy of the same
 * rows.
 */
using System.Collections.Generic;
using System.Linq;
using BridaFen.Common;
using Thrift.Protocol;
using Thrift.Transport;
using ThriftMasterData;
using Xunit;

public class MasterDataTests
{
	static byte[] Write(MasterData data)
	{
		var buffer = new TMemoryBuffer();
		data.Write(new TBinaryProtocol(buffer));
		return buffer.GetBuffer();
	}

	static MasterData Tables()
	{
		var data = new MasterData(7);
		data.Character = new Dictionary<int, Character> {
			{ 1, new Character { Id = 1, Name = "Boss", Rarity = 5, EvolutionSteps = 2 } },
			{ 2, new Character { Id = 2, Name = "Guard", Rarity = 3 } },
			{ 3, new Character { Id = 3, Name = "Rare", Rarity = 4 } },
		};
		data.Reward = new List<Reward> {
			new Reward { RewardId = 5, ProductId = 1, Quantity = 10 },
			new Reward { RewardId = 7, ProductId = 2, Quantity = 1 },
			new Reward { RewardId = 5, ProductId = 3, Quantity = 2 },
		};
		data.KeyValue = new List<KeyValue> { new KeyValue { Key = "max_energy", Value = "30" } };
		data.EnemySpawn = new Dictionary<long, EnemySpawn> {
			// bucket 1: a fixed boss; bucket 2: a weighted random choice; bucket 3: fixed, not capturable
			{ 11, new EnemySpawn { Id = 11, StageId = 10, BucketId = 1, LeaderId = 1, EnId1 = 1, EnCaptureRate1 = 1, BossFlg = true } },
			{ 12, new EnemySpawn { Id = 12, StageId = 10, BucketId = 2, LeaderId = 1, EnId1 = 3, EnCaptureRate1 = 1 } },
			{ 13, new EnemySpawn { Id = 13, StageId = 10, BucketId = 2, LeaderId = 1, EnId1 = 2, EnCaptureRate1 = 0 } },
			{ 14, new EnemySpawn { Id = 14, StageId = 10, BucketId = 3, LeaderId = 1, EnId1 = 2, EnCaptureRate1 = 0 } },
			{ 15, new EnemySpawn { Id = 15, StageId = 20, BucketId = 4, LeaderId = 1, EnId1 = 2, EnCaptureRate1 = 1 } },
		};
		return data;
	}

	[Fact]
	public void WriteThenReadThroughBinaryProtocolGivesTheSameTables()
	{
		byte[] bytes = Write(Tables());
		var read = new MasterData();
		read.Read(new TBinaryProtocol(new TMemoryBuffer(bytes)));

		Assert.Equal(7, read.Version);
		Assert.Equal("Guard", read.Character[2].Name);
		Assert.Equal(new[] { 10, 1, 2 }, read.Reward.Select(r => r.Quantity).ToArray());
		Assert.Equal(15, read.EnemySpawn[15].Id);
		// Stage was never set, so it reads back as null rather than as an empty table.
		Assert.Null(read.Stage);
		// Writing the read copy again must give the same bytes, so reading keeps every field and
		// the row order and adds nothing.
		Assert.Equal(bytes, Write(read));
	}

	[Fact]
	public void GetRewardsGathersTheRowsOfOneRewardIdInTableOrder()
	{
		MasterData data = Tables();
		// Reward id 5 has two rows, products 1 and 3, returned in list order; id 6 has no rows and
		// throws KeyNotFoundException rather than giving an empty list.
		Assert.Equal(new[] { 1, 3 }, data.GetRewards(5).Select(r => r.ProductId).ToArray());
		Assert.Single(data.GetRewards(7));
		Assert.Throws<KeyNotFoundException>(() => data.GetRewards(6));
	}

	[Fact]
	public void CapturableEnemiesLeaveOutRandomBucketsUnlessAskedAndPutBossesFirst()
	{
		MasterData data = Tables();
		// Set installs the handler behind Instance; storing the tables there matters because
		// KeyValue.GetIntValue below is static and is handed no tables.
		SuperNovaModelManager.SetModelHandler(new BB2SupernovaModelHandler());
		SuperNovaModelManager.Instance.Set(data);

		var fixedOnly = data.GetCapturableEnemies(10);
		// Stage 10 yields only spawn 11: bucket 2 is left out, 14 is fixed but has capture rate 0,
		// and 15 is on stage 20.
		Assert.Equal(new long[] { 11 }, fixedOnly.Select(e => e.spawnId).ToArray());

		var all = data.GetCapturableEnemies(10, includeRandomSpawns: true);
		// The flag adds 12 alone, since 13 in the same bucket has capture rate 0; boss 11 stays
		// first, and character 1, its leader and first enemy, has rarity 5.
		Assert.Equal(new long[] { 11, 12 }, all.Select(e => e.spawnId).ToArray());
		Assert.Equal(5, all[0].characterStats.Rarity);
		Assert.Equal(30, KeyValue.GetIntValue("max_energy", 0));
		// The stored text "30" parses to 30, and a missing key falls back to the given default, 3.
		Assert.Equal(3, KeyValue.GetIntValue("missing", 3));
	}
}
