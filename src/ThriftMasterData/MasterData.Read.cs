/*
 * Deserializes a MasterData struct from a Thrift protocol stream. Read walks the struct's fields
 * one at a time, dispatches on each field id to fill the matching property, and skips any field
 * whose id it does not handle or whose wire type does not match. Most properties are dictionaries
 * built from Thrift maps and keyed by a 32-bit int, a 64-bit long or a string; the rest are lists
 * built from Thrift lists. Each value is read by its own type's Read against the same protocol.
 * Field 1, Version, is the only field whose absence is an error: a local flag records its arrival
 * and is checked once the struct end has been consumed.
 */
using System;
using System.Collections.Generic;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;

namespace ThriftMasterData
{
	public partial class MasterData : TAbstractBase, TBase
	{
		
		/// <summary>
		/// Fills this instance by consuming exactly one struct from iprot: the begin marker, any
		/// number of fields, the stop field and the end marker. A property whose field id does not
		/// appear keeps the value it held before the call, so reading into a reused instance can
		/// mix old and new data. Each collection field gets a fresh collection that is assigned
		/// before any of its elements are read. If an element read throws, the property therefore
		/// holds only the entries read up to that point.
		/// </summary>
		public void Read (Thrift.Protocol.TProtocol iprot)
		{
			// Becomes true only when field 1 arrives with the I32 wire type. It stays false if
			// Version is absent or is sent with another type, and the check after the loop turns
			// that case into an exception.
			bool isset_version = false;
			// Reused for every field header. Only its Type and ID are inspected, and a new header
			// is read before each dispatch.
			TField field;
			// Consumes the struct opening so the first ReadFieldBegin sees a field header. The
			// ReadStructEnd after the loop pairs with this call.
			iprot.ReadStructBegin();
			// Runs once per field header. Apart from an exception thrown by a read, the only way
			// out is the stop check below.
			while (true)
			{
				// Each header carries a wire type and a numeric id. Fields may arrive in any
				// order, because each case below handles its own id with no reference to the
				// others.
				field = iprot.ReadFieldBegin();
				// A Stop header has no id or value. The loop therefore leaves before the switch
				// and before ReadFieldEnd, which is called only for real fields.
				if (field.Type == TType.Stop) { 
					break;
				}
				// Dispatches on the numeric id, not on a name. Ids with no case, such as 24, 29
				// and 36, fall to the default branch and are skipped, so the stream can carry
				// fields this reader does not handle.
				switch (field.ID)
				{
					// Version, the one field whose absence is an error. If it appears twice, the
					// second value overwrites the first and the flag simply stays true.
					case 1:
						// Only an I32 counts. A Version sent as I64, for example, is skipped
						// whole, which leaves the flag false so that Read throws after the struct
						// has been consumed.
						if (field.Type == TType.I32) {
							Version = iprot.ReadI32();
							isset_version = true;
						} else { 
							// Skipping by the declared wire type moves the stream past the whole
							// value even when its type is unexpected. This keeps the next field
							// header aligned.
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 2 fills Purchase from an i32-keyed map. Every map case that follows
					// has the same shape: check the wire type, replace the dictionary, read Count
					// key/value pairs, then close the map.
					case 2:
						if (field.Type == TType.Map) {
							{
								// The new dictionary replaces any earlier one. If field 2 occurs
								// twice in the stream, only the entries of the last occurrence
								// survive.
								Purchase = new Dictionary<int, Purchase>();
								// Only the entry count from the map header is used, as the loop
								// bound. The key and value type tags are not compared; the code
								// reads an I32 key and a struct value for each entry.
								TMap _map0 = iprot.ReadMapBegin();
								// Runs Count times. A Count of 0 leaves an empty dictionary rather
								// than null, and a negative Count also gives an empty one because
								// the condition fails at once.
								for( int _i1 = 0; _i1 < _map0.Count; ++_i1)
								{
									int _key2;
									Purchase _val3;
									// The key must be read before the value, because each map
									// entry on the wire is its key followed by its value.
									_key2 = iprot.ReadI32();
									// A new value object is made for each entry, so no two keys
									// share an instance.
									_val3 = new Purchase();
									// Passes the same protocol to the value's own Read, so the
									// next key is read from wherever that call leaves the stream.
									_val3.Read(iprot);
									// Indexer assignment, not Add: a repeated key overwrites
									// instead of throwing. For a Count of 3 with keys 5, 7, 5, the
									// dictionary ends with two entries and key 5 holds the third
									// value.
									Purchase[_key2] = _val3;
								}
								// Closes the map so the protocol is positioned for the
								// ReadFieldEnd that follows the switch.
								iprot.ReadMapEnd();
							}
						} else { 
							// A field 2 sent with another wire type, such as a list, is skipped
							// without error and Purchase keeps its prior value.
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 3 fills News, also keyed by i32. As with Purchase, a repeated key
					// keeps the last value read.
					case 3:
						if (field.Type == TType.Map) {
							{
								News = new Dictionary<int, News>();
								TMap _map4 = iprot.ReadMapBegin();
								for( int _i5 = 0; _i5 < _map4.Count; ++_i5)
								{
									int _key6;
									News _val7;
									_key6 = iprot.ReadI32();
									_val7 = new News();
									_val7.Read(iprot);
									News[_key6] = _val7;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 4 fills Item keyed by i32. The property is replaced, not merged, so
					// combining two streams means merging the dictionaries outside this method.
					case 4:
						if (field.Type == TType.Map) {
							{
								Item = new Dictionary<int, Item>();
								TMap _map8 = iprot.ReadMapBegin();
								for( int _i9 = 0; _i9 < _map8.Count; ++_i9)
								{
									int _key10;
									Item _val11;
									_key10 = iprot.ReadI32();
									_val11 = new Item();
									_val11.Read(iprot);
									Item[_key10] = _val11;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 5 fills Notification. A Count of 2 with keys 10 and 11 gives a
					// two-entry dictionary whose values are two separate Notification objects.
					case 5:
						if (field.Type == TType.Map) {
							{
								Notification = new Dictionary<int, Notification>();
								TMap _map12 = iprot.ReadMapBegin();
								for( int _i13 = 0; _i13 < _map12.Count; ++_i13)
								{
									int _key14;
									Notification _val15;
									_key14 = iprot.ReadI32();
									_val15 = new Notification();
									_val15.Read(iprot);
									Notification[_key14] = _val15;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 6 fills EnemyClass with 32-bit keys. EnemySpawn in field 9 uses 64-bit
					// keys instead, so the two maps do not share a key type.
					case 6:
						if (field.Type == TType.Map) {
							{
								EnemyClass = new Dictionary<int, EnemyClass>();
								TMap _map16 = iprot.ReadMapBegin();
								for( int _i17 = 0; _i17 < _map16.Count; ++_i17)
								{
									int _key18;
									EnemyClass _val19;
									_key18 = iprot.ReadI32();
									_val19 = new EnemyClass();
									_val19.Read(iprot);
									EnemyClass[_key18] = _val19;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 7 is the first list-shaped field. TileMap is a List, so elements keep
					// their stream order and duplicates are all kept, unlike the keyed maps.
					case 7:
						if (field.Type == TType.List) {
							{
								// Replaces any earlier list, so a repeated field 7 keeps only the
								// elements of its last occurrence.
								TileMap = new List<TileMap>();
								// Only the element count from the list header is used. The element
								// type tag is not compared, and each element is read as a struct.
								TList _list20 = iprot.ReadListBegin();
								// A Count of 0 gives an empty list, not null, for a field that is
								// present. An absent field 7 leaves TileMap untouched.
								for( int _i21 = 0; _i21 < _list20.Count; ++_i21)
								{
									TileMap _elem22;
									_elem22 = new TileMap();
									_elem22 = new TileMap();
									// Reads the element from the shared protocol, so elements must
									// be consumed strictly one after another.
									_elem22.Read(iprot);
									// Appending preserves wire order: the third element on the
									// wire ends up at index 2.
									TileMap.Add(_elem22);
								}
								// Pairs with ReadListBegin so the protocol is ready for the field
								// end.
								iprot.ReadListEnd();
							}
						} else { 
							// A field 7 whose wire type is not List is discarded without touching
							// TileMap.
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 8 fills Region keyed by i32, following the map pattern set by field 2.
					case 8:
						if (field.Type == TType.Map) {
							{
								Region = new Dictionary<int, Region>();
								TMap _map23 = iprot.ReadMapBegin();
								for( int _i24 = 0; _i24 < _map23.Count; ++_i24)
								{
									int _key25;
									Region _val26;
									_key25 = iprot.ReadI32();
									_val26 = new Region();
									_val26.Read(iprot);
									Region[_key25] = _val26;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 9 fills EnemySpawn keyed by a 64-bit long. Keys above int.MaxValue,
					// such as 3000000000, are kept intact.
					case 9:
						if (field.Type == TType.Map) {
							{
								// The long key type matches the ReadI64 call below. The key read
								// and the dictionary type have to change together.
								EnemySpawn = new Dictionary<long, EnemySpawn>();
								TMap _map27 = iprot.ReadMapBegin();
								for( int _i28 = 0; _i28 < _map27.Count; ++_i28)
								{
									long _key29;
									EnemySpawn _val30;
									// Reads an eight-byte key, unlike the ReadI32 used for most
									// other maps in this method.
									_key29 = iprot.ReadI64();
									_val30 = new EnemySpawn();
									_val30.Read(iprot);
									EnemySpawn[_key29] = _val30;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 10 fills Cutin keyed by i32. If it is absent from the stream, Cutin
					// keeps whatever it held before Read.
					case 10:
						if (field.Type == TType.Map) {
							{
								Cutin = new Dictionary<int, Cutin>();
								TMap _map31 = iprot.ReadMapBegin();
								for( int _i32 = 0; _i32 < _map31.Count; ++_i32)
								{
									int _key33;
									Cutin _val34;
									_key33 = iprot.ReadI32();
									_val34 = new Cutin();
									_val34.Read(iprot);
									Cutin[_key33] = _val34;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 11 fills StageEvent. If its wire type is wrong, the whole value is
					// skipped and StageEvent is left as it was.
					case 11:
						if (field.Type == TType.Map) {
							{
								StageEvent = new Dictionary<int, StageEvent>();
								TMap _map35 = iprot.ReadMapBegin();
								for( int _i36 = 0; _i36 < _map35.Count; ++_i36)
								{
									int _key37;
									StageEvent _val38;
									_key37 = iprot.ReadI32();
									_val38 = new StageEvent();
									_val38.Read(iprot);
									StageEvent[_key37] = _val38;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 12 fills World keyed by i32. If a value's Read throws partway, World
					// keeps the entries added before that point.
					case 12:
						if (field.Type == TType.Map) {
							{
								World = new Dictionary<int, World>();
								TMap _map39 = iprot.ReadMapBegin();
								for( int _i40 = 0; _i40 < _map39.Count; ++_i40)
								{
									int _key41;
									World _val42;
									_key41 = iprot.ReadI32();
									_val42 = new World();
									_val42.Read(iprot);
									World[_key41] = _val42;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 13 fills Reward as a list. Two identical rewards on the wire become
					// two list entries; nothing is deduplicated.
					case 13:
						if (field.Type == TType.List) {
							{
								Reward = new List<Reward>();
								TList _list43 = iprot.ReadListBegin();
								for( int _i44 = 0; _i44 < _list43.Count; ++_i44)
								{
									Reward _elem45;
									_elem45 = new Reward();
									_elem45 = new Reward();
									_elem45.Read(iprot);
									Reward.Add(_elem45);
								}
								iprot.ReadListEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 14 fills Stage with 64-bit keys read by ReadI64, the second map in
					// this method with long keys after EnemySpawn.
					case 14:
						if (field.Type == TType.Map) {
							{
								Stage = new Dictionary<long, Stage>();
								TMap _map46 = iprot.ReadMapBegin();
								for( int _i47 = 0; _i47 < _map46.Count; ++_i47)
								{
									long _key48;
									Stage _val49;
									_key48 = iprot.ReadI64();
									_val49 = new Stage();
									_val49.Read(iprot);
									Stage[_key48] = _val49;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 15 fills DailyBonusCampaign as a list in wire order. A Count of 3
					// yields indexes 0, 1 and 2 in the order they were sent.
					case 15:
						if (field.Type == TType.List) {
							{
								DailyBonusCampaign = new List<DailyBonusCampaign>();
								TList _list50 = iprot.ReadListBegin();
								for( int _i51 = 0; _i51 < _list50.Count; ++_i51)
								{
									DailyBonusCampaign _elem52;
									_elem52 = new DailyBonusCampaign();
									_elem52 = new DailyBonusCampaign();
									_elem52.Read(iprot);
									DailyBonusCampaign.Add(_elem52);
								}
								iprot.ReadListEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 16 fills DailyBonusReward, a list. A repeated field 16 discards the
					// list built by the earlier occurrence.
					case 16:
						if (field.Type == TType.List) {
							{
								DailyBonusReward = new List<DailyBonusReward>();
								TList _list53 = iprot.ReadListBegin();
								for( int _i54 = 0; _i54 < _list53.Count; ++_i54)
								{
									DailyBonusReward _elem55;
									_elem55 = new DailyBonusReward();
									_elem55 = new DailyBonusReward();
									_elem55.Read(iprot);
									DailyBonusReward.Add(_elem55);
								}
								iprot.ReadListEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 17 fills ResearchRarity, a list. Elements are looked up by position
					// rather than by key, since no key is read.
					case 17:
						if (field.Type == TType.List) {
							{
								ResearchRarity = new List<ResearchRarity>();
								TList _list56 = iprot.ReadListBegin();
								for( int _i57 = 0; _i57 < _list56.Count; ++_i57)
								{
									ResearchRarity _elem58;
									_elem58 = new ResearchRarity();
									_elem58 = new ResearchRarity();
									_elem58.Read(iprot);
									ResearchRarity.Add(_elem58);
								}
								iprot.ReadListEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 18 fills ResearchEffect keyed by i32. A key sent twice keeps the later
					// effect.
					case 18:
						if (field.Type == TType.Map) {
							{
								ResearchEffect = new Dictionary<int, ResearchEffect>();
								TMap _map59 = iprot.ReadMapBegin();
								for( int _i60 = 0; _i60 < _map59.Count; ++_i60)
								{
									int _key61;
									ResearchEffect _val62;
									_key61 = iprot.ReadI32();
									_val62 = new ResearchEffect();
									_val62.Read(iprot);
									ResearchEffect[_key61] = _val62;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 19 fills ResearchTree keyed by i32. The dictionary exists even when
					// Count is 0, so lookups on it see an empty map rather than null.
					case 19:
						if (field.Type == TType.Map) {
							{
								ResearchTree = new Dictionary<int, ResearchTree>();
								TMap _map63 = iprot.ReadMapBegin();
								for( int _i64 = 0; _i64 < _map63.Count; ++_i64)
								{
									int _key65;
									ResearchTree _val66;
									_key65 = iprot.ReadI32();
									_val66 = new ResearchTree();
									_val66.Read(iprot);
									ResearchTree[_key65] = _val66;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 20 fills Research keyed by i32. It is independent of fields 18 and 19,
					// which are read into their own properties.
					case 20:
						if (field.Type == TType.Map) {
							{
								Research = new Dictionary<int, Research>();
								TMap _map67 = iprot.ReadMapBegin();
								for( int _i68 = 0; _i68 < _map67.Count; ++_i68)
								{
									int _key69;
									Research _val70;
									_key69 = iprot.ReadI32();
									_val70 = new Research();
									_val70.Read(iprot);
									Research[_key69] = _val70;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 21 fills Currency keyed by i32. Negative keys are accepted as they
					// are, since ReadI32 returns any 32-bit value.
					case 21:
						if (field.Type == TType.Map) {
							{
								Currency = new Dictionary<int, Currency>();
								TMap _map71 = iprot.ReadMapBegin();
								for( int _i72 = 0; _i72 < _map71.Count; ++_i72)
								{
									int _key73;
									Currency _val74;
									_key73 = iprot.ReadI32();
									_val74 = new Currency();
									_val74.Read(iprot);
									Currency[_key73] = _val74;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 22 fills TrainingCost keyed by i32, using the same replace-then-fill
					// sequence as the other maps.
					case 22:
						if (field.Type == TType.Map) {
							{
								TrainingCost = new Dictionary<int, TrainingCost>();
								TMap _map75 = iprot.ReadMapBegin();
								for( int _i76 = 0; _i76 < _map75.Count; ++_i76)
								{
									int _key77;
									TrainingCost _val78;
									_key77 = iprot.ReadI32();
									_val78 = new TrainingCost();
									_val78.Read(iprot);
									TrainingCost[_key77] = _val78;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 23 fills CharacterLevel as an ordered list. It is the last field
					// before the gap at id 24, which has no case.
					case 23:
						if (field.Type == TType.List) {
							{
								CharacterLevel = new List<CharacterLevel>();
								TList _list79 = iprot.ReadListBegin();
								for( int _i80 = 0; _i80 < _list79.Count; ++_i80)
								{
									CharacterLevel _elem81;
									_elem81 = new CharacterLevel();
									_elem81 = new CharacterLevel();
									_elem81.Read(iprot);
									CharacterLevel.Add(_elem81);
								}
								iprot.ReadListEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 25 fills KeyValue as a list. An id of 24 in the stream reaches the
					// default branch and is skipped.
					case 25:
						if (field.Type == TType.List) {
							{
								KeyValue = new List<KeyValue>();
								TList _list82 = iprot.ReadListBegin();
								for( int _i83 = 0; _i83 < _list82.Count; ++_i83)
								{
									KeyValue _elem84;
									_elem84 = new KeyValue();
									_elem84 = new KeyValue();
									_elem84.Read(iprot);
									KeyValue.Add(_elem84);
								}
								iprot.ReadListEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 26 fills Tutorial keyed by i32. A wire type other than Map leaves
					// Tutorial unchanged.
					case 26:
						if (field.Type == TType.Map) {
							{
								Tutorial = new Dictionary<int, Tutorial>();
								TMap _map85 = iprot.ReadMapBegin();
								for( int _i86 = 0; _i86 < _map85.Count; ++_i86)
								{
									int _key87;
									Tutorial _val88;
									_key87 = iprot.ReadI32();
									_val88 = new Tutorial();
									_val88.Read(iprot);
									Tutorial[_key87] = _val88;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 27 fills FeatureUnlocks, a list in wire order.
					case 27:
						if (field.Type == TType.List) {
							{
								FeatureUnlocks = new List<FeatureUnlocks>();
								TList _list89 = iprot.ReadListBegin();
								for( int _i90 = 0; _i90 < _list89.Count; ++_i90)
								{
									FeatureUnlocks _elem91;
									_elem91 = new FeatureUnlocks();
									_elem91 = new FeatureUnlocks();
									_elem91.Read(iprot);
									FeatureUnlocks.Add(_elem91);
								}
								iprot.ReadListEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 28 fills LocalizedText as a list. The entries are kept exactly as
					// sent, including repeats.
					case 28:
						if (field.Type == TType.List) {
							{
								LocalizedText = new List<LocalizedText>();
								TList _list92 = iprot.ReadListBegin();
								for( int _i93 = 0; _i93 < _list92.Count; ++_i93)
								{
									LocalizedText _elem94;
									_elem94 = new LocalizedText();
									_elem94 = new LocalizedText();
									_elem94.Read(iprot);
									LocalizedText.Add(_elem94);
								}
								iprot.ReadListEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 30 fills StageBuffEffect keyed by i32. Id 29 has no case and is
					// skipped by the default branch.
					case 30:
						if (field.Type == TType.Map) {
							{
								StageBuffEffect = new Dictionary<int, StageBuffEffect>();
								TMap _map95 = iprot.ReadMapBegin();
								for( int _i96 = 0; _i96 < _map95.Count; ++_i96)
								{
									int _key97;
									StageBuffEffect _val98;
									_key97 = iprot.ReadI32();
									_val98 = new StageBuffEffect();
									_val98.Read(iprot);
									StageBuffEffect[_key97] = _val98;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 31 fills StageBuff keyed by i32. It is read separately from
					// StageBuffEffect in field 30.
					case 31:
						if (field.Type == TType.Map) {
							{
								StageBuff = new Dictionary<int, StageBuff>();
								TMap _map99 = iprot.ReadMapBegin();
								for( int _i100 = 0; _i100 < _map99.Count; ++_i100)
								{
									int _key101;
									StageBuff _val102;
									_key101 = iprot.ReadI32();
									_val102 = new StageBuff();
									_val102.Read(iprot);
									StageBuff[_key101] = _val102;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 32 fills LeaderSkill keyed by i32. With keys 1 and 1 in a map of Count
					// 2, the result holds one entry, the second value.
					case 32:
						if (field.Type == TType.Map) {
							{
								LeaderSkill = new Dictionary<int, LeaderSkill>();
								TMap _map103 = iprot.ReadMapBegin();
								for( int _i104 = 0; _i104 < _map103.Count; ++_i104)
								{
									int _key105;
									LeaderSkill _val106;
									_key105 = iprot.ReadI32();
									_val106 = new LeaderSkill();
									_val106.Read(iprot);
									LeaderSkill[_key105] = _val106;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 33 fills StageAbility keyed by i32.
					case 33:
						if (field.Type == TType.Map) {
							{
								StageAbility = new Dictionary<int, StageAbility>();
								TMap _map107 = iprot.ReadMapBegin();
								for( int _i108 = 0; _i108 < _map107.Count; ++_i108)
								{
									int _key109;
									StageAbility _val110;
									_key109 = iprot.ReadI32();
									_val110 = new StageAbility();
									_val110.Read(iprot);
									StageAbility[_key109] = _val110;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 34 fills BattleBuffEffect keyed by i32, following the same structure
					// as StageBuffEffect in field 30.
					case 34:
						if (field.Type == TType.Map) {
							{
								BattleBuffEffect = new Dictionary<int, BattleBuffEffect>();
								TMap _map111 = iprot.ReadMapBegin();
								for( int _i112 = 0; _i112 < _map111.Count; ++_i112)
								{
									int _key113;
									BattleBuffEffect _val114;
									_key113 = iprot.ReadI32();
									_val114 = new BattleBuffEffect();
									_val114.Read(iprot);
									BattleBuffEffect[_key113] = _val114;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 35 fills BattleBuff keyed by i32. It is the last id before the gap at
					// 36.
					case 35:
						if (field.Type == TType.Map) {
							{
								BattleBuff = new Dictionary<int, BattleBuff>();
								TMap _map115 = iprot.ReadMapBegin();
								for( int _i116 = 0; _i116 < _map115.Count; ++_i116)
								{
									int _key117;
									BattleBuff _val118;
									_key117 = iprot.ReadI32();
									_val118 = new BattleBuff();
									_val118.Read(iprot);
									BattleBuff[_key117] = _val118;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 37 fills GachaBucket as a list. Id 36 has no case, so a field with
					// that id is skipped whatever its type.
					case 37:
						if (field.Type == TType.List) {
							{
								GachaBucket = new List<GachaBucket>();
								TList _list119 = iprot.ReadListBegin();
								for( int _i120 = 0; _i120 < _list119.Count; ++_i120)
								{
									GachaBucket _elem121;
									_elem121 = new GachaBucket();
									_elem121 = new GachaBucket();
									_elem121.Read(iprot);
									GachaBucket.Add(_elem121);
								}
								iprot.ReadListEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 38 fills PlayerData keyed by i32. The whole dictionary is rebuilt, so
					// entries from a previous Read on this instance do not carry over.
					case 38:
						if (field.Type == TType.Map) {
							{
								PlayerData = new Dictionary<int, PlayerData>();
								TMap _map122 = iprot.ReadMapBegin();
								for( int _i123 = 0; _i123 < _map122.Count; ++_i123)
								{
									int _key124;
									PlayerData _val125;
									_key124 = iprot.ReadI32();
									_val125 = new PlayerData();
									_val125.Read(iprot);
									PlayerData[_key124] = _val125;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 39 fills ActiveSkill keyed by i32.
					case 39:
						if (field.Type == TType.Map) {
							{
								ActiveSkill = new Dictionary<int, ActiveSkill>();
								TMap _map126 = iprot.ReadMapBegin();
								for( int _i127 = 0; _i127 < _map126.Count; ++_i127)
								{
									int _key128;
									ActiveSkill _val129;
									_key128 = iprot.ReadI32();
									_val129 = new ActiveSkill();
									_val129.Read(iprot);
									ActiveSkill[_key128] = _val129;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 40 fills Character keyed by i32. Each value is its own new instance,
					// read from the stream immediately after its key.
					case 40:
						if (field.Type == TType.Map) {
							{
								Character = new Dictionary<int, Character>();
								TMap _map130 = iprot.ReadMapBegin();
								for( int _i131 = 0; _i131 < _map130.Count; ++_i131)
								{
									int _key132;
									Character _val133;
									_key132 = iprot.ReadI32();
									_val133 = new Character();
									_val133.Read(iprot);
									Character[_key132] = _val133;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 41 fills Souls keyed by i32.
					case 41:
						if (field.Type == TType.Map) {
							{
								Souls = new Dictionary<int, Souls>();
								TMap _map134 = iprot.ReadMapBegin();
								for( int _i135 = 0; _i135 < _map134.Count; ++_i135)
								{
									int _key136;
									Souls _val137;
									_key136 = iprot.ReadI32();
									_val137 = new Souls();
									_val137.Read(iprot);
									Souls[_key136] = _val137;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 42 fills Gear keyed by i32. If the map header's Count is 0, Gear
					// becomes an empty dictionary.
					case 42:
						if (field.Type == TType.Map) {
							{
								Gear = new Dictionary<int, Gear>();
								TMap _map138 = iprot.ReadMapBegin();
								for( int _i139 = 0; _i139 < _map138.Count; ++_i139)
								{
									int _key140;
									Gear _val141;
									_key140 = iprot.ReadI32();
									_val141 = new Gear();
									_val141.Read(iprot);
									Gear[_key140] = _val141;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 43 fills AITeams keyed by i32.
					case 43:
						if (field.Type == TType.Map) {
							{
								AITeams = new Dictionary<int, AITeams>();
								TMap _map142 = iprot.ReadMapBegin();
								for( int _i143 = 0; _i143 < _map142.Count; ++_i143)
								{
									int _key144;
									AITeams _val145;
									_key144 = iprot.ReadI32();
									_val145 = new AITeams();
									_val145.Read(iprot);
									AITeams[_key144] = _val145;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 44 fills PvpLeague keyed by i32. A wrong wire type here skips the
					// value without raising an error.
					case 44:
						if (field.Type == TType.Map) {
							{
								PvpLeague = new Dictionary<int, PvpLeague>();
								TMap _map146 = iprot.ReadMapBegin();
								for( int _i147 = 0; _i147 < _map146.Count; ++_i147)
								{
									int _key148;
									PvpLeague _val149;
									_key148 = iprot.ReadI32();
									_val149 = new PvpLeague();
									_val149.Read(iprot);
									PvpLeague[_key148] = _val149;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 45 fills WinStreak keyed by i32. It is separate from EloWinStreak in
					// field 91.
					case 45:
						if (field.Type == TType.Map) {
							{
								WinStreak = new Dictionary<int, WinStreak>();
								TMap _map150 = iprot.ReadMapBegin();
								for( int _i151 = 0; _i151 < _map150.Count; ++_i151)
								{
									int _key152;
									WinStreak _val153;
									_key152 = iprot.ReadI32();
									_val153 = new WinStreak();
									_val153.Read(iprot);
									WinStreak[_key152] = _val153;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 46 fills LoadingTips keyed by i32.
					case 46:
						if (field.Type == TType.Map) {
							{
								LoadingTips = new Dictionary<int, LoadingTips>();
								TMap _map154 = iprot.ReadMapBegin();
								for( int _i155 = 0; _i155 < _map154.Count; ++_i155)
								{
									int _key156;
									LoadingTips _val157;
									_key156 = iprot.ReadI32();
									_val157 = new LoadingTips();
									_val157.Read(iprot);
									LoadingTips[_key156] = _val157;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 47 fills NewsContent keyed by i32. It is stored apart from News in
					// field 3; nothing here links the two maps.
					case 47:
						if (field.Type == TType.Map) {
							{
								NewsContent = new Dictionary<int, NewsContent>();
								TMap _map158 = iprot.ReadMapBegin();
								for( int _i159 = 0; _i159 < _map158.Count; ++_i159)
								{
									int _key160;
									NewsContent _val161;
									_key160 = iprot.ReadI32();
									_val161 = new NewsContent();
									_val161.Read(iprot);
									NewsContent[_key160] = _val161;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 48 fills Banner keyed by i32.
					case 48:
						if (field.Type == TType.Map) {
							{
								Banner = new Dictionary<int, Banner>();
								TMap _map162 = iprot.ReadMapBegin();
								for( int _i163 = 0; _i163 < _map162.Count; ++_i163)
								{
									int _key164;
									Banner _val165;
									_key164 = iprot.ReadI32();
									_val165 = new Banner();
									_val165.Read(iprot);
									Banner[_key164] = _val165;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 49 fills Badge as a list. Duplicates and order are kept as they were
					// sent.
					case 49:
						if (field.Type == TType.List) {
							{
								Badge = new List<Badge>();
								TList _list166 = iprot.ReadListBegin();
								for( int _i167 = 0; _i167 < _list166.Count; ++_i167)
								{
									Badge _elem168;
									_elem168 = new Badge();
									_elem168 = new Badge();
									_elem168.Read(iprot);
									Badge.Add(_elem168);
								}
								iprot.ReadListEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 50 fills GachaOffer as a list. Offers are kept by position, while
					// GachaOfferDetail in field 55 is keyed.
					case 50:
						if (field.Type == TType.List) {
							{
								GachaOffer = new List<GachaOffer>();
								TList _list169 = iprot.ReadListBegin();
								for( int _i170 = 0; _i170 < _list169.Count; ++_i170)
								{
									GachaOffer _elem171;
									_elem171 = new GachaOffer();
									_elem171 = new GachaOffer();
									_elem171.Read(iprot);
									GachaOffer.Add(_elem171);
								}
								iprot.ReadListEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 51 fills LabelTemplate, the first map in this method keyed by string
					// rather than by a number.
					case 51:
						if (field.Type == TType.Map) {
							{
								LabelTemplate = new Dictionary<string, LabelTemplate>();
								TMap _map172 = iprot.ReadMapBegin();
								for( int _i173 = 0; _i173 < _map172.Count; ++_i173)
								{
									string _key174;
									LabelTemplate _val175;
									// String keys go into a dictionary built with the default
									// comparer, which is ordinal and case-sensitive, so "Title"
									// and "title" become two entries.
									_key174 = iprot.ReadString();
									_val175 = new LabelTemplate();
									_val175.Read(iprot);
									LabelTemplate[_key174] = _val175;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 52 fills ImageTemplate with string keys. A key repeated exactly keeps
					// the later template.
					case 52:
						if (field.Type == TType.Map) {
							{
								ImageTemplate = new Dictionary<string, ImageTemplate>();
								TMap _map176 = iprot.ReadMapBegin();
								for( int _i177 = 0; _i177 < _map176.Count; ++_i177)
								{
									string _key178;
									ImageTemplate _val179;
									_key178 = iprot.ReadString();
									_val179 = new ImageTemplate();
									_val179.Read(iprot);
									ImageTemplate[_key178] = _val179;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 53 fills RewardCampaign keyed by i32.
					case 53:
						if (field.Type == TType.Map) {
							{
								RewardCampaign = new Dictionary<int, RewardCampaign>();
								TMap _map180 = iprot.ReadMapBegin();
								for( int _i181 = 0; _i181 < _map180.Count; ++_i181)
								{
									int _key182;
									RewardCampaign _val183;
									_key182 = iprot.ReadI32();
									_val183 = new RewardCampaign();
									_val183.Read(iprot);
									RewardCampaign[_key182] = _val183;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 54 fills GachaDetail keyed by i32.
					case 54:
						if (field.Type == TType.Map) {
							{
								GachaDetail = new Dictionary<int, GachaDetail>();
								TMap _map184 = iprot.ReadMapBegin();
								for( int _i185 = 0; _i185 < _map184.Count; ++_i185)
								{
									int _key186;
									GachaDetail _val187;
									_key186 = iprot.ReadI32();
									_val187 = new GachaDetail();
									_val187.Read(iprot);
									GachaDetail[_key186] = _val187;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 55 fills GachaOfferDetail keyed by i32. A repeated field 55 replaces
					// the whole dictionary instead of adding to it.
					case 55:
						if (field.Type == TType.Map) {
							{
								GachaOfferDetail = new Dictionary<int, GachaOfferDetail>();
								TMap _map188 = iprot.ReadMapBegin();
								for( int _i189 = 0; _i189 < _map188.Count; ++_i189)
								{
									int _key190;
									GachaOfferDetail _val191;
									_key190 = iprot.ReadI32();
									_val191 = new GachaOfferDetail();
									_val191.Read(iprot);
									GachaOfferDetail[_key190] = _val191;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 56 fills EpRewards keyed by i32.
					case 56:
						if (field.Type == TType.Map) {
							{
								EpRewards = new Dictionary<int, EpRewards>();
								TMap _map192 = iprot.ReadMapBegin();
								for( int _i193 = 0; _i193 < _map192.Count; ++_i193)
								{
									int _key194;
									EpRewards _val195;
									_key194 = iprot.ReadI32();
									_val195 = new EpRewards();
									_val195.Read(iprot);
									EpRewards[_key194] = _val195;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 57 fills LeaderboardRewards keyed by i32.
					case 57:
						if (field.Type == TType.Map) {
							{
								LeaderboardRewards = new Dictionary<int, LeaderboardRewards>();
								TMap _map196 = iprot.ReadMapBegin();
								for( int _i197 = 0; _i197 < _map196.Count; ++_i197)
								{
									int _key198;
									LeaderboardRewards _val199;
									_key198 = iprot.ReadI32();
									_val199 = new LeaderboardRewards();
									_val199.Read(iprot);
									LeaderboardRewards[_key198] = _val199;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 58 fills EventDetail keyed by i32.
					case 58:
						if (field.Type == TType.Map) {
							{
								EventDetail = new Dictionary<int, EventDetail>();
								TMap _map200 = iprot.ReadMapBegin();
								for( int _i201 = 0; _i201 < _map200.Count; ++_i201)
								{
									int _key202;
									EventDetail _val203;
									_key202 = iprot.ReadI32();
									_val203 = new EventDetail();
									_val203.Read(iprot);
									EventDetail[_key202] = _val203;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 59 fills EventHelp keyed by i32. If the field is absent, EventHelp is
					// not reset by this method.
					case 59:
						if (field.Type == TType.Map) {
							{
								EventHelp = new Dictionary<int, EventHelp>();
								TMap _map204 = iprot.ReadMapBegin();
								for( int _i205 = 0; _i205 < _map204.Count; ++_i205)
								{
									int _key206;
									EventHelp _val207;
									_key206 = iprot.ReadI32();
									_val207 = new EventHelp();
									_val207.Read(iprot);
									EventHelp[_key206] = _val207;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 60 fills InitDownload as a list, keeping the sender's element order.
					case 60:
						if (field.Type == TType.List) {
							{
								InitDownload = new List<InitDownload>();
								TList _list208 = iprot.ReadListBegin();
								for( int _i209 = 0; _i209 < _list208.Count; ++_i209)
								{
									InitDownload _elem210;
									_elem210 = new InitDownload();
									_elem210 = new InitDownload();
									_elem210.Read(iprot);
									InitDownload.Add(_elem210);
								}
								iprot.ReadListEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 61 fills InitRequiredAssets as a list. A Count of 0 still assigns an
					// empty list.
					case 61:
						if (field.Type == TType.List) {
							{
								InitRequiredAssets = new List<InitRequiredAssets>();
								TList _list211 = iprot.ReadListBegin();
								for( int _i212 = 0; _i212 < _list211.Count; ++_i212)
								{
									InitRequiredAssets _elem213;
									_elem213 = new InitRequiredAssets();
									_elem213 = new InitRequiredAssets();
									_elem213.Read(iprot);
									InitRequiredAssets.Add(_elem213);
								}
								iprot.ReadListEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 62 fills CharacterAwakening keyed by i32, with no link made here to
					// Character in field 40.
					case 62:
						if (field.Type == TType.Map) {
							{
								CharacterAwakening = new Dictionary<int, CharacterAwakening>();
								TMap _map214 = iprot.ReadMapBegin();
								for( int _i215 = 0; _i215 < _map214.Count; ++_i215)
								{
									int _key216;
									CharacterAwakening _val217;
									_key216 = iprot.ReadI32();
									_val217 = new CharacterAwakening();
									_val217.Read(iprot);
									CharacterAwakening[_key216] = _val217;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 63 fills Achievement as a list. SocialAchievement in field 73 is a
					// keyed map instead.
					case 63:
						if (field.Type == TType.List) {
							{
								Achievement = new List<Achievement>();
								TList _list218 = iprot.ReadListBegin();
								for( int _i219 = 0; _i219 < _list218.Count; ++_i219)
								{
									Achievement _elem220;
									_elem220 = new Achievement();
									_elem220 = new Achievement();
									_elem220.Read(iprot);
									Achievement.Add(_elem220);
								}
								iprot.ReadListEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 64 fills StageInfo as a list. It is unrelated here to the Stage map in
					// field 14.
					case 64:
						if (field.Type == TType.List) {
							{
								StageInfo = new List<StageInfo>();
								TList _list221 = iprot.ReadListBegin();
								for( int _i222 = 0; _i222 < _list221.Count; ++_i222)
								{
									StageInfo _elem223;
									_elem223 = new StageInfo();
									_elem223 = new StageInfo();
									_elem223.Read(iprot);
									StageInfo.Add(_elem223);
								}
								iprot.ReadListEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 65 fills RegionInfo as a list, read separately from the Region map in
					// field 8.
					case 65:
						if (field.Type == TType.List) {
							{
								RegionInfo = new List<RegionInfo>();
								TList _list224 = iprot.ReadListBegin();
								for( int _i225 = 0; _i225 < _list224.Count; ++_i225)
								{
									RegionInfo _elem226;
									_elem226 = new RegionInfo();
									_elem226 = new RegionInfo();
									_elem226.Read(iprot);
									RegionInfo.Add(_elem226);
								}
								iprot.ReadListEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 66 fills Difficulty keyed by i32.
					case 66:
						if (field.Type == TType.Map) {
							{
								Difficulty = new Dictionary<int, Difficulty>();
								TMap _map227 = iprot.ReadMapBegin();
								for( int _i228 = 0; _i228 < _map227.Count; ++_i228)
								{
									int _key229;
									Difficulty _val230;
									_key229 = iprot.ReadI32();
									_val230 = new Difficulty();
									_val230.Read(iprot);
									Difficulty[_key229] = _val230;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 67 fills HelpGuidance as a list.
					case 67:
						if (field.Type == TType.List) {
							{
								HelpGuidance = new List<HelpGuidance>();
								TList _list231 = iprot.ReadListBegin();
								for( int _i232 = 0; _i232 < _list231.Count; ++_i232)
								{
									HelpGuidance _elem233;
									_elem233 = new HelpGuidance();
									_elem233 = new HelpGuidance();
									_elem233.Read(iprot);
									HelpGuidance.Add(_elem233);
								}
								iprot.ReadListEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 68 fills PvpTier keyed by i32.
					case 68:
						if (field.Type == TType.Map) {
							{
								PvpTier = new Dictionary<int, PvpTier>();
								TMap _map234 = iprot.ReadMapBegin();
								for( int _i235 = 0; _i235 < _map234.Count; ++_i235)
								{
									int _key236;
									PvpTier _val237;
									_key236 = iprot.ReadI32();
									_val237 = new PvpTier();
									_val237.Read(iprot);
									PvpTier[_key236] = _val237;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 69 fills GuildPrivilege as a list in wire order.
					case 69:
						if (field.Type == TType.List) {
							{
								GuildPrivilege = new List<GuildPrivilege>();
								TList _list238 = iprot.ReadListBegin();
								for( int _i239 = 0; _i239 < _list238.Count; ++_i239)
								{
									GuildPrivilege _elem240;
									_elem240 = new GuildPrivilege();
									_elem240 = new GuildPrivilege();
									_elem240.Read(iprot);
									GuildPrivilege.Add(_elem240);
								}
								iprot.ReadListEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 70 fills GuildIcon as a list.
					case 70:
						if (field.Type == TType.List) {
							{
								GuildIcon = new List<GuildIcon>();
								TList _list241 = iprot.ReadListBegin();
								for( int _i242 = 0; _i242 < _list241.Count; ++_i242)
								{
									GuildIcon _elem243;
									_elem243 = new GuildIcon();
									_elem243 = new GuildIcon();
									_elem243.Read(iprot);
									GuildIcon.Add(_elem243);
								}
								iprot.ReadListEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 71 fills ChatAnnouncement as a list. Repeated announcements are all
					// kept.
					case 71:
						if (field.Type == TType.List) {
							{
								ChatAnnouncement = new List<ChatAnnouncement>();
								TList _list244 = iprot.ReadListBegin();
								for( int _i245 = 0; _i245 < _list244.Count; ++_i245)
								{
									ChatAnnouncement _elem246;
									_elem246 = new ChatAnnouncement();
									_elem246 = new ChatAnnouncement();
									_elem246.Read(iprot);
									ChatAnnouncement.Add(_elem246);
								}
								iprot.ReadListEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 72 fills StageAltMode keyed by i32.
					case 72:
						if (field.Type == TType.Map) {
							{
								StageAltMode = new Dictionary<int, StageAltMode>();
								TMap _map247 = iprot.ReadMapBegin();
								for( int _i248 = 0; _i248 < _map247.Count; ++_i248)
								{
									int _key249;
									StageAltMode _val250;
									_key249 = iprot.ReadI32();
									_val250 = new StageAltMode();
									_val250.Read(iprot);
									StageAltMode[_key249] = _val250;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 73 fills SocialAchievement keyed by i32. A key that appears twice
					// keeps the last value.
					case 73:
						if (field.Type == TType.Map) {
							{
								SocialAchievement = new Dictionary<int, SocialAchievement>();
								TMap _map251 = iprot.ReadMapBegin();
								for( int _i252 = 0; _i252 < _map251.Count; ++_i252)
								{
									int _key253;
									SocialAchievement _val254;
									_key253 = iprot.ReadI32();
									_val254 = new SocialAchievement();
									_val254.Read(iprot);
									SocialAchievement[_key253] = _val254;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 74 fills NotificationPopup keyed by i32.
					case 74:
						if (field.Type == TType.Map) {
							{
								NotificationPopup = new Dictionary<int, NotificationPopup>();
								TMap _map255 = iprot.ReadMapBegin();
								for( int _i256 = 0; _i256 < _map255.Count; ++_i256)
								{
									int _key257;
									NotificationPopup _val258;
									_key257 = iprot.ReadI32();
									_val258 = new NotificationPopup();
									_val258.Read(iprot);
									NotificationPopup[_key257] = _val258;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 75 fills AllySpawn with 64-bit keys, matching EnemySpawn in field 9 in
					// key width.
					case 75:
						if (field.Type == TType.Map) {
							{
								AllySpawn = new Dictionary<long, AllySpawn>();
								TMap _map259 = iprot.ReadMapBegin();
								for( int _i260 = 0; _i260 < _map259.Count; ++_i260)
								{
									long _key261;
									AllySpawn _val262;
									_key261 = iprot.ReadI64();
									_val262 = new AllySpawn();
									_val262.Read(iprot);
									AllySpawn[_key261] = _val262;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 76 fills AllyClass with 64-bit keys, whereas EnemyClass in field 6 is
					// keyed by i32.
					case 76:
						if (field.Type == TType.Map) {
							{
								AllyClass = new Dictionary<long, AllyClass>();
								TMap _map263 = iprot.ReadMapBegin();
								for( int _i264 = 0; _i264 < _map263.Count; ++_i264)
								{
									long _key265;
									AllyClass _val266;
									_key265 = iprot.ReadI64();
									_val266 = new AllyClass();
									_val266.Read(iprot);
									AllyClass[_key265] = _val266;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 77 fills EventPvpBoost keyed by i32.
					case 77:
						if (field.Type == TType.Map) {
							{
								EventPvpBoost = new Dictionary<int, EventPvpBoost>();
								TMap _map267 = iprot.ReadMapBegin();
								for( int _i268 = 0; _i268 < _map267.Count; ++_i268)
								{
									int _key269;
									EventPvpBoost _val270;
									_key269 = iprot.ReadI32();
									_val270 = new EventPvpBoost();
									_val270.Read(iprot);
									EventPvpBoost[_key269] = _val270;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 78 fills GachaGroup keyed by i32.
					case 78:
						if (field.Type == TType.Map) {
							{
								GachaGroup = new Dictionary<int, GachaGroup>();
								TMap _map271 = iprot.ReadMapBegin();
								for( int _i272 = 0; _i272 < _map271.Count; ++_i272)
								{
									int _key273;
									GachaGroup _val274;
									_key273 = iprot.ReadI32();
									_val274 = new GachaGroup();
									_val274.Read(iprot);
									GachaGroup[_key273] = _val274;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 79 fills SpellEffect keyed by i32.
					case 79:
						if (field.Type == TType.Map) {
							{
								SpellEffect = new Dictionary<int, SpellEffect>();
								TMap _map275 = iprot.ReadMapBegin();
								for( int _i276 = 0; _i276 < _map275.Count; ++_i276)
								{
									int _key277;
									SpellEffect _val278;
									_key277 = iprot.ReadI32();
									_val278 = new SpellEffect();
									_val278.Read(iprot);
									SpellEffect[_key277] = _val278;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 80 fills GuildBankTrade keyed by i32.
					case 80:
						if (field.Type == TType.Map) {
							{
								GuildBankTrade = new Dictionary<int, GuildBankTrade>();
								TMap _map279 = iprot.ReadMapBegin();
								for( int _i280 = 0; _i280 < _map279.Count; ++_i280)
								{
									int _key281;
									GuildBankTrade _val282;
									_key281 = iprot.ReadI32();
									_val282 = new GuildBankTrade();
									_val282.Read(iprot);
									GuildBankTrade[_key281] = _val282;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 81 fills UgsDeckTier keyed by i32.
					case 81:
						if (field.Type == TType.Map) {
							{
								UgsDeckTier = new Dictionary<int, UgsDeckTier>();
								TMap _map283 = iprot.ReadMapBegin();
								for( int _i284 = 0; _i284 < _map283.Count; ++_i284)
								{
									int _key285;
									UgsDeckTier _val286;
									_key285 = iprot.ReadI32();
									_val286 = new UgsDeckTier();
									_val286.Read(iprot);
									UgsDeckTier[_key285] = _val286;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 82 fills UgsSpawn keyed by i32, unlike EnemySpawn and AllySpawn, which
					// read 64-bit keys.
					case 82:
						if (field.Type == TType.Map) {
							{
								UgsSpawn = new Dictionary<int, UgsSpawn>();
								TMap _map287 = iprot.ReadMapBegin();
								for( int _i288 = 0; _i288 < _map287.Count; ++_i288)
								{
									int _key289;
									UgsSpawn _val290;
									_key289 = iprot.ReadI32();
									_val290 = new UgsSpawn();
									_val290.Read(iprot);
									UgsSpawn[_key289] = _val290;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 83 fills UgsSearchCost keyed by i32.
					case 83:
						if (field.Type == TType.Map) {
							{
								UgsSearchCost = new Dictionary<int, UgsSearchCost>();
								TMap _map291 = iprot.ReadMapBegin();
								for( int _i292 = 0; _i292 < _map291.Count; ++_i292)
								{
									int _key293;
									UgsSearchCost _val294;
									_key293 = iprot.ReadI32();
									_val294 = new UgsSearchCost();
									_val294.Read(iprot);
									UgsSearchCost[_key293] = _val294;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 84 fills EloTier keyed by i32.
					case 84:
						if (field.Type == TType.Map) {
							{
								EloTier = new Dictionary<int, EloTier>();
								TMap _map295 = iprot.ReadMapBegin();
								for( int _i296 = 0; _i296 < _map295.Count; ++_i296)
								{
									int _key297;
									EloTier _val298;
									_key297 = iprot.ReadI32();
									_val298 = new EloTier();
									_val298.Read(iprot);
									EloTier[_key297] = _val298;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 85 fills EloKFactor as a list. Since it is unkeyed, list position is
					// the only way to tell entries apart.
					case 85:
						if (field.Type == TType.List) {
							{
								EloKFactor = new List<EloKFactor>();
								TList _list299 = iprot.ReadListBegin();
								for( int _i300 = 0; _i300 < _list299.Count; ++_i300)
								{
									EloKFactor _elem301;
									_elem301 = new EloKFactor();
									_elem301 = new EloKFactor();
									_elem301.Read(iprot);
									EloKFactor.Add(_elem301);
								}
								iprot.ReadListEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 86 fills Tournament keyed by i32.
					case 86:
						if (field.Type == TType.Map) {
							{
								Tournament = new Dictionary<int, Tournament>();
								TMap _map302 = iprot.ReadMapBegin();
								for( int _i303 = 0; _i303 < _map302.Count; ++_i303)
								{
									int _key304;
									Tournament _val305;
									_key304 = iprot.ReadI32();
									_val305 = new Tournament();
									_val305.Read(iprot);
									Tournament[_key304] = _val305;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 87 fills TournamentZone keyed by i32.
					case 87:
						if (field.Type == TType.Map) {
							{
								TournamentZone = new Dictionary<int, TournamentZone>();
								TMap _map306 = iprot.ReadMapBegin();
								for( int _i307 = 0; _i307 < _map306.Count; ++_i307)
								{
									int _key308;
									TournamentZone _val309;
									_key308 = iprot.ReadI32();
									_val309 = new TournamentZone();
									_val309.Read(iprot);
									TournamentZone[_key308] = _val309;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 88 fills TournamentRound keyed by i32.
					case 88:
						if (field.Type == TType.Map) {
							{
								TournamentRound = new Dictionary<int, TournamentRound>();
								TMap _map310 = iprot.ReadMapBegin();
								for( int _i311 = 0; _i311 < _map310.Count; ++_i311)
								{
									int _key312;
									TournamentRound _val313;
									_key312 = iprot.ReadI32();
									_val313 = new TournamentRound();
									_val313.Read(iprot);
									TournamentRound[_key312] = _val313;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 89 fills TournamentReward keyed by i32. Like fields 86 to 88, it is
					// replaced as a whole on each occurrence.
					case 89:
						if (field.Type == TType.Map) {
							{
								TournamentReward = new Dictionary<int, TournamentReward>();
								TMap _map314 = iprot.ReadMapBegin();
								for( int _i315 = 0; _i315 < _map314.Count; ++_i315)
								{
									int _key316;
									TournamentReward _val317;
									_key316 = iprot.ReadI32();
									_val317 = new TournamentReward();
									_val317.Read(iprot);
									TournamentReward[_key316] = _val317;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 90 fills EmbeddedAssetOverride as a list in wire order.
					case 90:
						if (field.Type == TType.List) {
							{
								EmbeddedAssetOverride = new List<EmbeddedAssetOverride>();
								TList _list318 = iprot.ReadListBegin();
								for( int _i319 = 0; _i319 < _list318.Count; ++_i319)
								{
									EmbeddedAssetOverride _elem320;
									_elem320 = new EmbeddedAssetOverride();
									_elem320 = new EmbeddedAssetOverride();
									_elem320.Read(iprot);
									EmbeddedAssetOverride.Add(_elem320);
								}
								iprot.ReadListEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 91 fills EloWinStreak keyed by i32.
					case 91:
						if (field.Type == TType.Map) {
							{
								EloWinStreak = new Dictionary<int, EloWinStreak>();
								TMap _map321 = iprot.ReadMapBegin();
								for( int _i322 = 0; _i322 < _map321.Count; ++_i322)
								{
									int _key323;
									EloWinStreak _val324;
									_key323 = iprot.ReadI32();
									_val324 = new EloWinStreak();
									_val324.Read(iprot);
									EloWinStreak[_key323] = _val324;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 92 fills SoulSacrificePower as a list.
					case 92:
						if (field.Type == TType.List) {
							{
								SoulSacrificePower = new List<SoulSacrificePower>();
								TList _list325 = iprot.ReadListBegin();
								for( int _i326 = 0; _i326 < _list325.Count; ++_i326)
								{
									SoulSacrificePower _elem327;
									_elem327 = new SoulSacrificePower();
									_elem327 = new SoulSacrificePower();
									_elem327.Read(iprot);
									SoulSacrificePower.Add(_elem327);
								}
								iprot.ReadListEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 93 fills SoulCrafting as a list.
					case 93:
						if (field.Type == TType.List) {
							{
								SoulCrafting = new List<SoulCrafting>();
								TList _list328 = iprot.ReadListBegin();
								for( int _i329 = 0; _i329 < _list328.Count; ++_i329)
								{
									SoulCrafting _elem330;
									_elem330 = new SoulCrafting();
									_elem330 = new SoulCrafting();
									_elem330.Read(iprot);
									SoulCrafting.Add(_elem330);
								}
								iprot.ReadListEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 94 fills GearCrafting as a list.
					case 94:
						if (field.Type == TType.List) {
							{
								GearCrafting = new List<GearCrafting>();
								TList _list331 = iprot.ReadListBegin();
								for( int _i332 = 0; _i332 < _list331.Count; ++_i332)
								{
									GearCrafting _elem333;
									_elem333 = new GearCrafting();
									_elem333 = new GearCrafting();
									_elem333.Read(iprot);
									GearCrafting.Add(_elem333);
								}
								iprot.ReadListEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 95 fills MaxLevelBoost as a list.
					case 95:
						if (field.Type == TType.List) {
							{
								MaxLevelBoost = new List<MaxLevelBoost>();
								TList _list334 = iprot.ReadListBegin();
								for( int _i335 = 0; _i335 < _list334.Count; ++_i335)
								{
									MaxLevelBoost _elem336;
									_elem336 = new MaxLevelBoost();
									_elem336 = new MaxLevelBoost();
									_elem336.Read(iprot);
									MaxLevelBoost.Add(_elem336);
								}
								iprot.ReadListEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 96 fills InfoSource with string keys compared ordinally.
					case 96:
						if (field.Type == TType.Map) {
							{
								InfoSource = new Dictionary<string, InfoSource>();
								TMap _map337 = iprot.ReadMapBegin();
								for( int _i338 = 0; _i338 < _map337.Count; ++_i338)
								{
									string _key339;
									InfoSource _val340;
									_key339 = iprot.ReadString();
									_val340 = new InfoSource();
									_val340.Read(iprot);
									InfoSource[_key339] = _val340;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 97 fills InfoPopup keyed by i32.
					case 97:
						if (field.Type == TType.Map) {
							{
								InfoPopup = new Dictionary<int, InfoPopup>();
								TMap _map341 = iprot.ReadMapBegin();
								for( int _i342 = 0; _i342 < _map341.Count; ++_i342)
								{
									int _key343;
									InfoPopup _val344;
									_key343 = iprot.ReadI32();
									_val344 = new InfoPopup();
									_val344.Read(iprot);
									InfoPopup[_key343] = _val344;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 98 fills ShopBundle keyed by i32.
					case 98:
						if (field.Type == TType.Map) {
							{
								ShopBundle = new Dictionary<int, ShopBundle>();
								TMap _map345 = iprot.ReadMapBegin();
								for( int _i346 = 0; _i346 < _map345.Count; ++_i346)
								{
									int _key347;
									ShopBundle _val348;
									_key347 = iprot.ReadI32();
									_val348 = new ShopBundle();
									_val348.Read(iprot);
									ShopBundle[_key347] = _val348;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 99 fills ShopAsc keyed by i32.
					case 99:
						if (field.Type == TType.Map) {
							{
								ShopAsc = new Dictionary<int, ShopAsc>();
								TMap _map349 = iprot.ReadMapBegin();
								for( int _i350 = 0; _i350 < _map349.Count; ++_i350)
								{
									int _key351;
									ShopAsc _val352;
									_key351 = iprot.ReadI32();
									_val352 = new ShopAsc();
									_val352.Read(iprot);
									ShopAsc[_key351] = _val352;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 100 fills ShopGold keyed by i32.
					case 100:
						if (field.Type == TType.Map) {
							{
								ShopGold = new Dictionary<int, ShopGold>();
								TMap _map353 = iprot.ReadMapBegin();
								for( int _i354 = 0; _i354 < _map353.Count; ++_i354)
								{
									int _key355;
									ShopGold _val356;
									_key355 = iprot.ReadI32();
									_val356 = new ShopGold();
									_val356.Read(iprot);
									ShopGold[_key355] = _val356;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 101 fills PurchaseReward with string keys, whereas Purchase in field 2
					// is keyed by i32.
					case 101:
						if (field.Type == TType.Map) {
							{
								PurchaseReward = new Dictionary<string, PurchaseReward>();
								TMap _map357 = iprot.ReadMapBegin();
								for( int _i358 = 0; _i358 < _map357.Count; ++_i358)
								{
									string _key359;
									PurchaseReward _val360;
									_key359 = iprot.ReadString();
									_val360 = new PurchaseReward();
									_val360.Read(iprot);
									PurchaseReward[_key359] = _val360;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 102 fills AllCommandersPerGacha with string keys.
					case 102:
						if (field.Type == TType.Map) {
							{
								AllCommandersPerGacha = new Dictionary<string, AllCommandersPerGacha>();
								TMap _map361 = iprot.ReadMapBegin();
								for( int _i362 = 0; _i362 < _map361.Count; ++_i362)
								{
									string _key363;
									AllCommandersPerGacha _val364;
									_key363 = iprot.ReadString();
									_val364 = new AllCommandersPerGacha();
									_val364.Read(iprot);
									AllCommandersPerGacha[_key363] = _val364;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 103 fills ShopItem keyed by i32.
					case 103:
						if (field.Type == TType.Map) {
							{
								ShopItem = new Dictionary<int, ShopItem>();
								TMap _map365 = iprot.ReadMapBegin();
								for( int _i366 = 0; _i366 < _map365.Count; ++_i366)
								{
									int _key367;
									ShopItem _val368;
									_key367 = iprot.ReadI32();
									_val368 = new ShopItem();
									_val368.Read(iprot);
									ShopItem[_key367] = _val368;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 104 fills AvailableFeature with string keys. Keys differing only in
					// letter case are stored as separate entries.
					case 104:
						if (field.Type == TType.Map) {
							{
								AvailableFeature = new Dictionary<string, AvailableFeature>();
								TMap _map369 = iprot.ReadMapBegin();
								for( int _i370 = 0; _i370 < _map369.Count; ++_i370)
								{
									string _key371;
									AvailableFeature _val372;
									_key371 = iprot.ReadString();
									_val372 = new AvailableFeature();
									_val372.Read(iprot);
									AvailableFeature[_key371] = _val372;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 105 fills DefeatInfo keyed by i32.
					case 105:
						if (field.Type == TType.Map) {
							{
								DefeatInfo = new Dictionary<int, DefeatInfo>();
								TMap _map373 = iprot.ReadMapBegin();
								for( int _i374 = 0; _i374 < _map373.Count; ++_i374)
								{
									int _key375;
									DefeatInfo _val376;
									_key375 = iprot.ReadI32();
									_val376 = new DefeatInfo();
									_val376.Read(iprot);
									DefeatInfo[_key375] = _val376;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 106 fills EventPvpSPCost keyed by i32.
					case 106:
						if (field.Type == TType.Map) {
							{
								EventPvpSPCost = new Dictionary<int, EventPvpSPCost>();
								TMap _map377 = iprot.ReadMapBegin();
								for( int _i378 = 0; _i378 < _map377.Count; ++_i378)
								{
									int _key379;
									EventPvpSPCost _val380;
									_key379 = iprot.ReadI32();
									_val380 = new EventPvpSPCost();
									_val380.Read(iprot);
									EventPvpSPCost[_key379] = _val380;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 107 fills RaidBoss keyed by i32.
					case 107:
						if (field.Type == TType.Map) {
							{
								RaidBoss = new Dictionary<int, RaidBoss>();
								TMap _map381 = iprot.ReadMapBegin();
								for( int _i382 = 0; _i382 < _map381.Count; ++_i382)
								{
									int _key383;
									RaidBoss _val384;
									_key383 = iprot.ReadI32();
									_val384 = new RaidBoss();
									_val384.Read(iprot);
									RaidBoss[_key383] = _val384;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 108 fills CommanderStatsMultiplier keyed by i32.
					case 108:
						if (field.Type == TType.Map) {
							{
								CommanderStatsMultiplier = new Dictionary<int, CommanderStatsMultiplier>();
								TMap _map385 = iprot.ReadMapBegin();
								for( int _i386 = 0; _i386 < _map385.Count; ++_i386)
								{
									int _key387;
									CommanderStatsMultiplier _val388;
									_key387 = iprot.ReadI32();
									_val388 = new CommanderStatsMultiplier();
									_val388.Read(iprot);
									CommanderStatsMultiplier[_key387] = _val388;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 109 fills RaidBossAssetDefinition keyed by i32.
					case 109:
						if (field.Type == TType.Map) {
							{
								RaidBossAssetDefinition = new Dictionary<int, RaidBossAssetDefinition>();
								TMap _map389 = iprot.ReadMapBegin();
								for( int _i390 = 0; _i390 < _map389.Count; ++_i390)
								{
									int _key391;
									RaidBossAssetDefinition _val392;
									_key391 = iprot.ReadI32();
									_val392 = new RaidBossAssetDefinition();
									_val392.Read(iprot);
									RaidBossAssetDefinition[_key391] = _val392;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 110 fills RaidBossSkillAnimReference as a list.
					case 110:
						if (field.Type == TType.List) {
							{
								RaidBossSkillAnimReference = new List<RaidBossSkillAnimReference>();
								TList _list393 = iprot.ReadListBegin();
								for( int _i394 = 0; _i394 < _list393.Count; ++_i394)
								{
									RaidBossSkillAnimReference _elem395;
									_elem395 = new RaidBossSkillAnimReference();
									_elem395 = new RaidBossSkillAnimReference();
									_elem395.Read(iprot);
									RaidBossSkillAnimReference.Add(_elem395);
								}
								iprot.ReadListEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 111 fills RaidBossSkillStat keyed by i32.
					case 111:
						if (field.Type == TType.Map) {
							{
								RaidBossSkillStat = new Dictionary<int, RaidBossSkillStat>();
								TMap _map396 = iprot.ReadMapBegin();
								for( int _i397 = 0; _i397 < _map396.Count; ++_i397)
								{
									int _key398;
									RaidBossSkillStat _val399;
									_key398 = iprot.ReadI32();
									_val399 = new RaidBossSkillStat();
									_val399.Read(iprot);
									RaidBossSkillStat[_key398] = _val399;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 112 fills RaidBossEncounterRules as a list in wire order.
					case 112:
						if (field.Type == TType.List) {
							{
								RaidBossEncounterRules = new List<RaidBossEncounterRules>();
								TList _list400 = iprot.ReadListBegin();
								for( int _i401 = 0; _i401 < _list400.Count; ++_i401)
								{
									RaidBossEncounterRules _elem402;
									_elem402 = new RaidBossEncounterRules();
									_elem402 = new RaidBossEncounterRules();
									_elem402.Read(iprot);
									RaidBossEncounterRules.Add(_elem402);
								}
								iprot.ReadListEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 113 fills StageRaidBossInfo with 64-bit keys, like Stage in field 14.
					case 113:
						if (field.Type == TType.Map) {
							{
								StageRaidBossInfo = new Dictionary<long, StageRaidBossInfo>();
								TMap _map403 = iprot.ReadMapBegin();
								for( int _i404 = 0; _i404 < _map403.Count; ++_i404)
								{
									long _key405;
									StageRaidBossInfo _val406;
									_key405 = iprot.ReadI64();
									_val406 = new StageRaidBossInfo();
									_val406.Read(iprot);
									StageRaidBossInfo[_key405] = _val406;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 114 fills StageMapRaidBossInfo with 64-bit keys.
					case 114:
						if (field.Type == TType.Map) {
							{
								StageMapRaidBossInfo = new Dictionary<long, StageMapRaidBossInfo>();
								TMap _map407 = iprot.ReadMapBegin();
								for( int _i408 = 0; _i408 < _map407.Count; ++_i408)
								{
									long _key409;
									StageMapRaidBossInfo _val410;
									_key409 = iprot.ReadI64();
									_val410 = new StageMapRaidBossInfo();
									_val410.Read(iprot);
									StageMapRaidBossInfo[_key409] = _val410;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 115 fills Recipe keyed by i32.
					case 115:
						if (field.Type == TType.Map) {
							{
								Recipe = new Dictionary<int, Recipe>();
								TMap _map411 = iprot.ReadMapBegin();
								for( int _i412 = 0; _i412 < _map411.Count; ++_i412)
								{
									int _key413;
									Recipe _val414;
									_key413 = iprot.ReadI32();
									_val414 = new Recipe();
									_val414.Read(iprot);
									Recipe[_key413] = _val414;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 116 fills SquadRestriction with 64-bit keys read by ReadI64.
					case 116:
						if (field.Type == TType.Map) {
							{
								SquadRestriction = new Dictionary<long, SquadRestriction>();
								TMap _map415 = iprot.ReadMapBegin();
								for( int _i416 = 0; _i416 < _map415.Count; ++_i416)
								{
									long _key417;
									SquadRestriction _val418;
									_key417 = iprot.ReadI64();
									_val418 = new SquadRestriction();
									_val418.Read(iprot);
									SquadRestriction[_key417] = _val418;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Field 117 fills MaterialPrice keyed by i32. It is the highest id this switch
					// handles.
					case 117:
						if (field.Type == TType.Map) {
							{
								MaterialPrice = new Dictionary<int, MaterialPrice>();
								TMap _map419 = iprot.ReadMapBegin();
								for( int _i420 = 0; _i420 < _map419.Count; ++_i420)
								{
									int _key421;
									MaterialPrice _val422;
									_key421 = iprot.ReadI32();
									_val422 = new MaterialPrice();
									_val422.Read(iprot);
									MaterialPrice[_key421] = _val422;
								}
								iprot.ReadMapEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Covers every unhandled id: the gaps at 24, 29 and 36, any id above 117, and
					// zero or negative ids. The value is skipped by its wire type, so the stream
					// stays aligned and no property changes.
					default: 
						TProtocolUtil.Skip(iprot, field.Type);
						break;
				}
				// Called after every non-stop field, whether it was read or skipped, so each
				// ReadFieldBegin is paired with a ReadFieldEnd.
				iprot.ReadFieldEnd();
			}
			// The struct end is consumed before Version is validated, so the stream is positioned
			// just past this struct even when Read then throws.
			iprot.ReadStructEnd();
			// Reached only after all other fields are stored. A missing or wrongly typed Version
			// throws TProtocolException INVALID_DATA while leaving every collection read so far
			// assigned on this instance.
			if (!isset_version)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
		}
	}
}
