/*
 * Serializes a MasterData value through a Thrift protocol writer. Write opens a struct, emits the
 * integer version as field 1 on every call, then visits the remaining collection properties in
 * ascending field-ID order, writing each one only when the property is non-null and its matching
 * __isset flag is raised. It closes with a field-stop marker and the struct end. A map property
 * becomes a header with key type, value type and entry count, followed by key/value pairs. A list
 * property becomes a header with element type and count, followed by its elements. Each value or
 * element is a nested struct that writes itself onto the same protocol.
 */
namespace ThriftMasterData {

  public partial class MasterData : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    /// <summary>
    /// Precondition: oprot is ready to accept a struct at its current position. The method only
    /// writes and flushes nothing, so the caller decides when the transport sends the bytes. The
    /// output is struct begin, field 1, each present optional field by rising ID, field stop, then
    /// struct end. Nothing here catches exceptions, so if a nested Write throws, the stream is left
    /// inside an open field and struct and should be discarded rather than sent.
    /// </summary>
    public void Write(Thrift.Protocol.TProtocol oprot) {
      // The name is handed only to WriteStructBegin. The binary and compact protocols write no
      // bytes for it, so renaming it leaves their output unchanged.
      Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("MasterData");
      // This must come before any field header. In the compact protocol it also saves and resets
      // the last-written field ID, which the field headers below are delta-encoded against.
      oprot.WriteStructBegin(struc);
      // One TField instance serves all fields below. Each block reassigns Name, Type and ID before
      // WriteFieldBegin, so nothing from the previous field leaks into the next header as long as
      // all three are set every time.
      Thrift.Protocol.TField field = new Thrift.Protocol.TField();
      // Binary and compact field headers carry only the type and the ID, so this name matters only
      // to protocols that write names.
      field.Name = "version";
      field.Type = Thrift.Protocol.TType.I32;
      // Readers match fields by ID and wire type, not by position or name. ID 1 paired with I32 is
      // therefore the contract for the version on both sides.
      field.ID = 1;
      // Version has no null or __isset guard, so a reader always finds field 1 in what this method
      // writes, whatever value the property holds.
      oprot.WriteFieldBegin(field);
      // In the binary protocol this field costs 7 bytes: a 3-byte header (one type byte plus a
      // 16-bit ID) followed by the 4-byte big-endian integer.
      oprot.WriteI32(Version);
      oprot.WriteFieldEnd();
      // Every optional field needs both conditions. A null collection with its flag set, or a
      // filled one with its flag cleared, skips the field completely, and the reader treats it as
      // absent. A non-null empty map with its flag set is still written: the field holds a map
      // header with count 0, which a reader can tell apart from absence.
      if (Purchase != null && __isset.purchase) {
        field.Name = "purchase";
        field.Type = Thrift.Protocol.TType.Map;
        // ID 2 is the first optional field. IDs rise through the rest of the method, so a reader
        // meets fields in ascending order whichever subset is present.
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        {
          // Worked example: Purchase holding keys 5 and 9 produces the field header (Map, ID 2)
          // and the map header (I32 keys, Struct values, count 2). Then come I32 5 and its struct,
          // I32 9 and its struct, map end and field end. Count is read before the loop, so the
          // collection must not change while this block runs, or the header would disagree with
          // the pairs written.
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, Purchase.Count));
          // Keys go out in the collection's own enumeration order, and each value is looked up
          // again through the indexer. That makes two lookups per entry, and a reader should not
          // rely on any particular key order.
          foreach (int _iter3 in Purchase.Keys)
          {
            // The key is written before its value, and this call must agree with the I32 key type
            // declared in the header. Changing one without the other leaves the reader decoding
            // keys of the wrong width.
            oprot.WriteI32(_iter3);
            // The value writes itself as a complete nested struct with its own field stop. Write
            // is invoked on each stored value, so every entry in the map must hold a non-null
            // value for the field to finish.
            Purchase[_iter3].Write(oprot);
          }
          // Closes the map. Binary and compact protocols emit no bytes here, but the begin/end
          // pairing is kept for protocols that bracket collections in their output.
          oprot.WriteMapEnd();
        }
        // Pairs with the WriteFieldBegin above and sits inside the same if, so begin and end are
        // either both written or both skipped.
        oprot.WriteFieldEnd();
      }
      // Field 3 obeys the same present-and-flagged rule and int-keyed map framing as field 2. The
      // blocks are independent, so either may appear without the other.
      if (News != null && __isset.news) {
        field.Name = "news";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        {
          // Binary sizing for this shape: the map header is 6 bytes (key type, value type, 32-bit
          // count) and each key adds 4 bytes before its struct. Three entries therefore cost 3 + 6
          // + 12 = 21 bytes plus the three structs.
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, News.Count));
          foreach (int _iter4 in News.Keys)
          {
            oprot.WriteI32(_iter4);
            // A value whose Write throws stops the method here with the map, the field and the
            // outer struct still open. Nothing rewinds what was already written.
            News[_iter4].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Field 4. The __isset flag, not the data, decides whether this field is sent: clearing the
      // flag drops Item from the output even while it still holds entries.
      if (Item != null && __isset.item) {
        field.Name = "item";
        // Map is the wire type tied to ID 4, so a reader that expects another type for this ID
        // cannot decode it as this map.
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, Item.Count));
          foreach (int _iter5 in Item.Keys)
          {
            oprot.WriteI32(_iter5);
            Item[_iter5].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Field 5. Its guard reads the property for null and the block then reads it again through
      // Count and Keys, so the reference is expected to stay the same while Write runs.
      if (Notification != null && __isset.notification) {
        field.Name = "notification";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        {
          // Worked count: with Notification holding 0 entries, the block still writes the field
          // header, a map header of count 0 and the map end, and the foreach body is never
          // entered.
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, Notification.Count));
          foreach (int _iter6 in Notification.Keys)
          {
            oprot.WriteI32(_iter6);
            Notification[_iter6].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Field 6 ends the run of int-keyed struct maps that starts at ID 2; the next field switches
      // to a list.
      if (EnemyClass != null && __isset.enemyClass) {
        field.Name = "enemyClass";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, EnemyClass.Count));
          foreach (int _iter7 in EnemyClass.Keys)
          {
            oprot.WriteI32(_iter7);
            EnemyClass[_iter7].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Field 7 is the first list-typed property. Its header carries only element type and count,
      // with no keys. The elements are written in the list's own order, which is the order a
      // reader receives them in.
      if (TileMap != null && __isset.tileMap) {
        field.Name = "tileMap";
        field.Type = Thrift.Protocol.TType.List;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        {
          // Struct is declared once as the element type for the whole list, so each element below
          // must write a struct. Count is read before the loop and has to equal the number of
          // elements enumerated.
          oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, TileMap.Count));
          foreach (global::ThriftMasterData.TileMap _iter8 in TileMap)
          {
            // Each element is written as a full nested struct. With an empty list the loop body
            // does not run, and the output is just the header with count 0 followed by the list
            // end.
            _iter8.Write(oprot);
          }
          // Ends the list. For binary and compact readers, the count in the header, not this call,
          // tells where the elements stop.
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Field 8 returns to the int-keyed map shape. List and map fields can interleave freely
      // because each field header carries its own wire type.
      if (Region != null && __isset.region) {
        field.Name = "region";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        {
          // Region entries are written as key, value, key, value with no separators between pairs.
          // The reader depends on the header count and each struct's stop marker to find the
          // boundaries.
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, Region.Count));
          foreach (int _iter9 in Region.Keys)
          {
            oprot.WriteI32(_iter9);
            Region[_iter9].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Field 9 is the first map with 64-bit keys. The header declares I64 and each key goes
      // through WriteI64, so the long keys are written at full width and nothing is narrowed to 32
      // bits.
      if (EnemySpawn != null && __isset.enemySpawn) {
        field.Name = "enemySpawn";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 9;
        oprot.WriteFieldBegin(field);
        {
          // The header key type and the per-key write call form a pair. Switching to I32 would
          // mean changing both together and updating every reader, since a reader expecting I64
          // would otherwise skip or misread the field.
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I64, Thrift.Protocol.TType.Struct, EnemySpawn.Count));
          foreach (long _iter10 in EnemySpawn.Keys)
          {
            // Binary sizing: 8 bytes per key here against 4 for the I32 maps, so a map of 10
            // entries spends 80 bytes on keys alone.
            oprot.WriteI64(_iter10);
            EnemySpawn[_iter10].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Field 10. In the compact protocol a field header is one byte when the step from the
      // previously written ID is between 1 and 15, so optional fields skipped above do not enlarge
      // it. Even if every field from 2 to 9 is absent, the step from ID 1 is only 9.
      if (Cutin != null && __isset.cutin) {
        field.Name = "cutin";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 10;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, Cutin.Count));
          foreach (int _iter11 in Cutin.Keys)
          {
            oprot.WriteI32(_iter11);
            Cutin[_iter11].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Field 11. Adding a property here means choosing an unused ID, giving it an __isset flag
      // and placing its block in ID order. Reusing an existing ID would make readers parse the new
      // data as the old field's type.
      if (StageEvent != null && __isset.stageEvent) {
        field.Name = "stageEvent";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 11;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, StageEvent.Count));
          foreach (int _iter12 in StageEvent.Keys)
          {
            oprot.WriteI32(_iter12);
            StageEvent[_iter12].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Field 12. Its values' Write calls run inside this field's framing, so each nested struct's
      // bytes sit between this map header and the map end.
      if (World != null && __isset.world) {
        field.Name = "world";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 12;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, World.Count));
          foreach (int _iter13 in World.Keys)
          {
            oprot.WriteI32(_iter13);
            World[_iter13].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Field 13 is a list, so duplicates and order pass through unchanged: two equal rewards are
      // written twice, in the sequence the list holds them.
      if (Reward != null && __isset.reward) {
        field.Name = "reward";
        field.Type = Thrift.Protocol.TType.List;
        field.ID = 13;
        oprot.WriteFieldBegin(field);
        {
          // The list header states Struct once for all Reward elements. With 3 elements in the
          // binary protocol it costs 5 bytes (element type plus 32-bit count) before the three
          // structs.
          oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, Reward.Count));
          foreach (global::ThriftMasterData.Reward _iter14 in Reward)
          {
            _iter14.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Field 14 uses 64-bit keys like field 9. The loop variable is long, matching WriteI64, so
      // no key is truncated.
      if (Stage != null && __isset.stage) {
        field.Name = "stage";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 14;
        oprot.WriteFieldBegin(field);
        {
          // Count comes from Stage.Count while keys come from Stage.Keys. Both read the same
          // collection, so they agree as long as nothing modifies Stage during the loop.
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I64, Thrift.Protocol.TType.Struct, Stage.Count));
          foreach (long _iter15 in Stage.Keys)
          {
            oprot.WriteI64(_iter15);
            Stage[_iter15].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Fields 15, 16 and 17 are consecutive struct lists. Each has its own guard, so any subset
      // of them may be present.
      if (DailyBonusCampaign != null && __isset.dailyBonusCampaign) {
        field.Name = "dailyBonusCampaign";
        field.Type = Thrift.Protocol.TType.List;
        field.ID = 15;
        oprot.WriteFieldBegin(field);
        {
          // Compact sizing: a list of up to 14 elements packs its size and element type into one
          // header byte, while longer lists add a varint size after it.
          oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, DailyBonusCampaign.Count));
          foreach (global::ThriftMasterData.DailyBonusCampaign _iter16 in DailyBonusCampaign)
          {
            _iter16.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Field 16 depends only on DailyBonusReward and its own flag; whether field 15 was written
      // has no effect on it.
      if (DailyBonusReward != null && __isset.dailyBonusReward) {
        field.Name = "dailyBonusReward";
        field.Type = Thrift.Protocol.TType.List;
        field.ID = 16;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, DailyBonusReward.Count));
          // Elements are written strictly in enumeration order with no separators between them.
          // The reader relies on the count and on each struct's own stop marker to find the
          // boundaries.
          foreach (global::ThriftMasterData.DailyBonusReward _iter17 in DailyBonusReward)
          {
            _iter17.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Field 17. Only the list reference and this field's flag are checked; the elements
      // themselves are not inspected before they are written.
      if (ResearchRarity != null && __isset.researchRarity) {
        field.Name = "researchRarity";
        field.Type = Thrift.Protocol.TType.List;
        field.ID = 17;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, ResearchRarity.Count));
          foreach (global::ThriftMasterData.ResearchRarity _iter18 in ResearchRarity)
          {
            _iter18.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Fields 18 through 22 are int-keyed struct maps with identical framing. Only the property,
      // its flag, the name and the ID differ between the blocks.
      if (ResearchEffect != null && __isset.researchEffect) {
        field.Name = "researchEffect";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 18;
        oprot.WriteFieldBegin(field);
        {
          // Compact sizing: an empty map is a single zero byte with no key or value type, so a
          // present-but-empty field here costs the field header plus one byte.
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, ResearchEffect.Count));
          foreach (int _iter19 in ResearchEffect.Keys)
          {
            oprot.WriteI32(_iter19);
            ResearchEffect[_iter19].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Field 19. Its values are written through each value's own Write, so which fields that
      // struct includes is decided there, not in this method.
      if (ResearchTree != null && __isset.researchTree) {
        field.Name = "researchTree";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 19;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, ResearchTree.Count));
          foreach (int _iter20 in ResearchTree.Keys)
          {
            oprot.WriteI32(_iter20);
            ResearchTree[_iter20].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Field 20. Each map entry is written as key then value, with no length for the value; the
      // nested struct's own stop marker ends it.
      if (Research != null && __isset.research) {
        field.Name = "research";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 20;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, Research.Count));
          foreach (int _iter21 in Research.Keys)
          {
            oprot.WriteI32(_iter21);
            Research[_iter21].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (Currency != null && __isset.currency) {
        field.Name = "currency";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 21;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, Currency.Count));
          foreach (int _iter22 in Currency.Keys)
          {
            oprot.WriteI32(_iter22);
            Currency[_iter22].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Field 22 is the last of the int-keyed run before field 23 switches back to a list.
      if (TrainingCost != null && __isset.trainingCost) {
        field.Name = "trainingCost";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 22;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, TrainingCost.Count));
          foreach (int _iter23 in TrainingCost.Keys)
          {
            oprot.WriteI32(_iter23);
            TrainingCost[_iter23].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Field 23 is a list whose element type is fixed as Struct. A change to plain values would
      // require changing the header type and the element write together.
      if (CharacterLevel != null && __isset.characterLevel) {
        field.Name = "characterLevel";
        field.Type = Thrift.Protocol.TType.List;
        field.ID = 23;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, CharacterLevel.Count));
          foreach (global::ThriftMasterData.CharacterLevel _iter24 in CharacterLevel)
          {
            _iter24.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      // IDs jump from 23 to 25 here, and nothing is written for 24. Readers find fields by ID, so
      // the gap costs nothing in the binary protocol, and in the compact protocol a step of 2
      // still fits the one-byte header.
      if (KeyValue != null && __isset.keyValue) {
        field.Name = "keyValue";
        field.Type = Thrift.Protocol.TType.List;
        field.ID = 25;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, KeyValue.Count));
          foreach (global::ThriftMasterData.KeyValue _iter25 in KeyValue)
          {
            _iter25.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Field 26 is an int-keyed map placed between the lists at IDs 25 and 27. The shape can
      // alternate freely because each header states its own type.
      if (Tutorial != null && __isset.tutorial) {
        field.Name = "tutorial";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 26;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, Tutorial.Count));
          foreach (int _iter26 in Tutorial.Keys)
          {
            oprot.WriteI32(_iter26);
            Tutorial[_iter26].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Field 27. If the flag is raised but FeatureUnlocks is null, the null check wins and the
      // field is skipped, so the reader sees absence, not an empty list.
      if (FeatureUnlocks != null && __isset.featureUnlocks) {
        field.Name = "featureUnlocks";
        field.Type = Thrift.Protocol.TType.List;
        field.ID = 27;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, FeatureUnlocks.Count));
          foreach (global::ThriftMasterData.FeatureUnlocks _iter27 in FeatureUnlocks)
          {
            _iter27.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Field 28 is the last list before the numbering skips ahead; its elements are written in
      // list order.
      if (LocalizedText != null && __isset.localizedText) {
        field.Name = "localizedText";
        field.Type = Thrift.Protocol.TType.List;
        field.ID = 28;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, LocalizedText.Count));
          foreach (global::ThriftMasterData.LocalizedText _iter28 in LocalizedText)
          {
            _iter28.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      // No field 29 is written; this one is 30 and follows 28 directly. A reader matching by ID
      // handles this the same as any absent optional field.
      if (StageBuffEffect != null && __isset.stageBuffEffect) {
        field.Name = "stageBuffEffect";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 30;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, StageBuffEffect.Count));
          foreach (int _iter29 in StageBuffEffect.Keys)
          {
            oprot.WriteI32(_iter29);
            StageBuffEffect[_iter29].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Fields 31 through 35 are consecutive int-keyed maps. Keeping each block in its ID slot
      // keeps the written IDs ascending. A reader matching by ID does not strictly need this, but
      // it keeps compact headers to one byte, since a backward step forces the long form.
      if (StageBuff != null && __isset.stageBuff) {
        field.Name = "stageBuff";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 31;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, StageBuff.Count));
          foreach (int _iter30 in StageBuff.Keys)
          {
            oprot.WriteI32(_iter30);
            StageBuff[_iter30].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Field 32 sits mid-run with the same map framing. Its block shares nothing with the
      // neighbouring blocks apart from the TField instance and the protocol itself.
      if (LeaderSkill != null && __isset.leaderSkill) {
        field.Name = "leaderSkill";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 32;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, LeaderSkill.Count));
          foreach (int _iter31 in LeaderSkill.Keys)
          {
            oprot.WriteI32(_iter31);
            LeaderSkill[_iter31].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (StageAbility != null && __isset.stageAbility) {
        field.Name = "stageAbility";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 33;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, StageAbility.Count));
          foreach (int _iter32 in StageAbility.Keys)
          {
            oprot.WriteI32(_iter32);
            StageAbility[_iter32].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Field 34. The header is written only after both guard checks pass, so no partial header
      // appears when the property is null.
      if (BattleBuffEffect != null && __isset.battleBuffEffect) {
        field.Name = "battleBuffEffect";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 34;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, BattleBuffEffect.Count));
          foreach (int _iter33 in BattleBuffEffect.Keys)
          {
            oprot.WriteI32(_iter33);
            BattleBuffEffect[_iter33].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (BattleBuff != null && __isset.battleBuff) {
        field.Name = "battleBuff";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 35;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, BattleBuff.Count));
          foreach (int _iter34 in BattleBuff.Keys)
          {
            oprot.WriteI32(_iter34);
            BattleBuff[_iter34].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      // No field 36 is written; this list is field 37, following 35. As with the earlier gaps, a
      // reader matching by ID treats it like any absent optional field.
      if (GachaBucket != null && __isset.gachaBucket) {
        field.Name = "gachaBucket";
        field.Type = Thrift.Protocol.TType.List;
        field.ID = 37;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, GachaBucket.Count));
          foreach (global::ThriftMasterData.GachaBucket _iter35 in GachaBucket)
          {
            _iter35.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Field 38 is an int-keyed map of structs. Its field header is begun and ended only when
      // both guard conditions hold.
      if (PlayerData != null && __isset.playerData) {
        field.Name = "playerData";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 38;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, PlayerData.Count));
          foreach (int _iter36 in PlayerData.Keys)
          {
            oprot.WriteI32(_iter36);
            PlayerData[_iter36].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Field 39. This method reads the __isset flag for this property but never changes it, so
      // the flag's value is whatever the object holds at the time of the call.
      if (ActiveSkill != null && __isset.activeSkill) {
        field.Name = "activeSkill";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 39;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, ActiveSkill.Count));
          foreach (int _iter37 in ActiveSkill.Keys)
          {
            oprot.WriteI32(_iter37);
            ActiveSkill[_iter37].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (Character != null && __isset.character) {
        field.Name = "character";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 40;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, Character.Count));
          foreach (int _iter38 in Character.Keys)
          {
            oprot.WriteI32(_iter38);
            Character[_iter38].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Field 41 is an int-keyed map. Its count header and pairs follow the same sequence traced
      // for Purchase at field 2.
      if (Souls != null && __isset.souls) {
        field.Name = "souls";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 41;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, Souls.Count));
          foreach (int _iter39 in Souls.Keys)
          {
            oprot.WriteI32(_iter39);
            Souls[_iter39].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (Gear != null && __isset.gear) {
        field.Name = "gear";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 42;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, Gear.Count));
          foreach (int _iter40 in Gear.Keys)
          {
            oprot.WriteI32(_iter40);
            Gear[_iter40].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Field 43 carries the name aITeams. Binary and compact readers never see names, so only ID
      // 43 and the Map type identify it there.
      if (AITeams != null && __isset.aITeams) {
        field.Name = "aITeams";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 43;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, AITeams.Count));
          foreach (int _iter41 in AITeams.Keys)
          {
            oprot.WriteI32(_iter41);
            AITeams[_iter41].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Field 44. A value struct may itself contain collections; they are nested inside its entry
      // and add nothing to this map's Count.
      if (PvpLeague != null && __isset.pvpLeague) {
        field.Name = "pvpLeague";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 44;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, PvpLeague.Count));
          foreach (int _iter42 in PvpLeague.Keys)
          {
            oprot.WriteI32(_iter42);
            PvpLeague[_iter42].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Field 45. Present fields appear in the output in the order of these blocks. Moving a block
      // changes the byte order but not the meaning to a reader matching by ID.
      if (WinStreak != null && __isset.winStreak) {
        field.Name = "winStreak";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 45;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, WinStreak.Count));
          foreach (int _iter43 in WinStreak.Keys)
          {
            oprot.WriteI32(_iter43);
            WinStreak[_iter43].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Field 46. The loop writes exactly one key and one struct per entry, so the entry count
      // written equals LoadingTips.Count read just above, provided the collection is unchanged in
      // between.
      if (LoadingTips != null && __isset.loadingTips) {
        field.Name = "loadingTips";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 46;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, LoadingTips.Count));
          foreach (int _iter44 in LoadingTips.Keys)
          {
            oprot.WriteI32(_iter44);
            LoadingTips[_iter44].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (NewsContent != null && __isset.newsContent) {
        field.Name = "newsContent";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 47;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, NewsContent.Count));
          foreach (int _iter45 in NewsContent.Keys)
          {
            oprot.WriteI32(_iter45);
            NewsContent[_iter45].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Field 48 is the last int-keyed map before the lists at 49 and 50.
      if (Banner != null && __isset.banner) {
        field.Name = "banner";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 48;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, Banner.Count));
          foreach (int _iter46 in Banner.Keys)
          {
            oprot.WriteI32(_iter46);
            Banner[_iter46].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Field 49 is a list placed among maps. The output switches from WriteMapBegin to
      // WriteListBegin framing for this field and the next.
      if (Badge != null && __isset.badge) {
        field.Name = "badge";
        field.Type = Thrift.Protocol.TType.List;
        field.ID = 49;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, Badge.Count));
          foreach (global::ThriftMasterData.Badge _iter47 in Badge)
          {
            _iter47.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Field 50. Element order on the wire is the list's index order, so a list holding the same
      // elements in a different order produces different bytes.
      if (GachaOffer != null && __isset.gachaOffer) {
        field.Name = "gachaOffer";
        field.Type = Thrift.Protocol.TType.List;
        field.ID = 50;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, GachaOffer.Count));
          foreach (global::ThriftMasterData.GachaOffer _iter48 in GachaOffer)
          {
            _iter48.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Field 51 is the first map with string keys. The header declares String and each key goes
      // through WriteString, which in the binary protocol writes a 32-bit length followed by the
      // UTF-8 bytes.
      if (LabelTemplate != null && __isset.labelTemplate) {
        field.Name = "labelTemplate";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 51;
        oprot.WriteFieldBegin(field);
        {
          // Binary sizing: a three-character ASCII key costs 4 bytes of length plus 3 of text, 7
          // in all. String keys therefore grow with their text, unlike the fixed 4- or 8-byte
          // numeric keys.
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.String, Thrift.Protocol.TType.Struct, LabelTemplate.Count));
          foreach (string _iter49 in LabelTemplate.Keys)
          {
            oprot.WriteString(_iter49);
            LabelTemplate[_iter49].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Field 52 shares the string-keyed shape of field 51; the header type and WriteString must
      // stay matched in both.
      if (ImageTemplate != null && __isset.imageTemplate) {
        field.Name = "imageTemplate";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 52;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.String, Thrift.Protocol.TType.Struct, ImageTemplate.Count));
          foreach (string _iter50 in ImageTemplate.Keys)
          {
            oprot.WriteString(_iter50);
            ImageTemplate[_iter50].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Field 53 goes back to I32 keys. Key width is decided per field, so neighbouring maps can
      // use different key types.
      if (RewardCampaign != null && __isset.rewardCampaign) {
        field.Name = "rewardCampaign";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 53;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, RewardCampaign.Count));
          foreach (int _iter51 in RewardCampaign.Keys)
          {
            oprot.WriteI32(_iter51);
            RewardCampaign[_iter51].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Field 54. Each value struct is fetched by key right after that key is written, so a key
      // and its struct stay adjacent on the wire.
      if (GachaDetail != null && __isset.gachaDetail) {
        field.Name = "gachaDetail";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 54;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, GachaDetail.Count));
          foreach (int _iter52 in GachaDetail.Keys)
          {
            oprot.WriteI32(_iter52);
            GachaDetail[_iter52].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (GachaOfferDetail != null && __isset.gachaOfferDetail) {
        field.Name = "gachaOfferDetail";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 55;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, GachaOfferDetail.Count));
          foreach (int _iter53 in GachaOfferDetail.Keys)
          {
            oprot.WriteI32(_iter53);
            GachaOfferDetail[_iter53].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (EpRewards != null && __isset.epRewards) {
        field.Name = "epRewards";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 56;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, EpRewards.Count));
          foreach (int _iter54 in EpRewards.Keys)
          {
            oprot.WriteI32(_iter54);
            EpRewards[_iter54].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (LeaderboardRewards != null && __isset.leaderboardRewards) {
        field.Name = "leaderboardRewards";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 57;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, LeaderboardRewards.Count));
          foreach (int _iter55 in LeaderboardRewards.Keys)
          {
            oprot.WriteI32(_iter55);
            LeaderboardRewards[_iter55].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Field 58. IDs run consecutively from 53 through 59, so when all of them are present, each
      // compact header in this stretch uses a step of 1.
      if (EventDetail != null && __isset.eventDetail) {
        field.Name = "eventDetail";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 58;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, EventDetail.Count));
          foreach (int _iter56 in EventDetail.Keys)
          {
            oprot.WriteI32(_iter56);
            EventDetail[_iter56].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (EventHelp != null && __isset.eventHelp) {
        field.Name = "eventHelp";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 59;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, EventHelp.Count));
          foreach (int _iter57 in EventHelp.Keys)
          {
            oprot.WriteI32(_iter57);
            EventHelp[_iter57].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Fields 60 and 61 are adjacent struct lists. Each is written only when present and flagged,
      // with its elements in the order they are held.
      if (InitDownload != null && __isset.initDownload) {
        field.Name = "initDownload";
        field.Type = Thrift.Protocol.TType.List;
        field.ID = 60;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, InitDownload.Count));
          foreach (global::ThriftMasterData.InitDownload _iter58 in InitDownload)
          {
            _iter58.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (InitRequiredAssets != null && __isset.initRequiredAssets) {
        field.Name = "initRequiredAssets";
        field.Type = Thrift.Protocol.TType.List;
        field.ID = 61;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, InitRequiredAssets.Count));
          foreach (global::ThriftMasterData.InitRequiredAssets _iter59 in InitRequiredAssets)
          {
            _iter59.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Field 62 is an int-keyed map. An entry count of zero with the flag set produces a field
      // that is present but empty.
      if (CharacterAwakening != null && __isset.characterAwakening) {
        field.Name = "characterAwakening";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 62;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, CharacterAwakening.Count));
          foreach (int _iter60 in CharacterAwakening.Keys)
          {
            oprot.WriteI32(_iter60);
            CharacterAwakening[_iter60].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Fields 63, 64 and 65 are three consecutive struct lists, like 15 to 17 earlier.
      if (Achievement != null && __isset.achievement) {
        field.Name = "achievement";
        field.Type = Thrift.Protocol.TType.List;
        field.ID = 63;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, Achievement.Count));
          foreach (global::ThriftMasterData.Achievement _iter61 in Achievement)
          {
            _iter61.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (StageInfo != null && __isset.stageInfo) {
        field.Name = "stageInfo";
        field.Type = Thrift.Protocol.TType.List;
        field.ID = 64;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, StageInfo.Count));
          foreach (global::ThriftMasterData.StageInfo _iter62 in StageInfo)
          {
            _iter62.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (RegionInfo != null && __isset.regionInfo) {
        field.Name = "regionInfo";
        field.Type = Thrift.Protocol.TType.List;
        field.ID = 65;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, RegionInfo.Count));
          foreach (global::ThriftMasterData.RegionInfo _iter63 in RegionInfo)
          {
            _iter63.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Field 66 is an int-keyed map between two lists. Its value type is Struct, like every map
      // in this method.
      if (Difficulty != null && __isset.difficulty) {
        field.Name = "difficulty";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 66;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, Difficulty.Count));
          foreach (int _iter64 in Difficulty.Keys)
          {
            oprot.WriteI32(_iter64);
            Difficulty[_iter64].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (HelpGuidance != null && __isset.helpGuidance) {
        field.Name = "helpGuidance";
        field.Type = Thrift.Protocol.TType.List;
        field.ID = 67;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, HelpGuidance.Count));
          foreach (global::ThriftMasterData.HelpGuidance _iter65 in HelpGuidance)
          {
            _iter65.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (PvpTier != null && __isset.pvpTier) {
        field.Name = "pvpTier";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 68;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, PvpTier.Count));
          foreach (int _iter66 in PvpTier.Keys)
          {
            oprot.WriteI32(_iter66);
            PvpTier[_iter66].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Fields 69, 70 and 71 are consecutive struct lists. Their headers carry no key type, only
      // Struct and the count.
      if (GuildPrivilege != null && __isset.guildPrivilege) {
        field.Name = "guildPrivilege";
        field.Type = Thrift.Protocol.TType.List;
        field.ID = 69;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, GuildPrivilege.Count));
          foreach (global::ThriftMasterData.GuildPrivilege _iter67 in GuildPrivilege)
          {
            _iter67.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (GuildIcon != null && __isset.guildIcon) {
        field.Name = "guildIcon";
        field.Type = Thrift.Protocol.TType.List;
        field.ID = 70;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, GuildIcon.Count));
          foreach (global::ThriftMasterData.GuildIcon _iter68 in GuildIcon)
          {
            _iter68.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (ChatAnnouncement != null && __isset.chatAnnouncement) {
        field.Name = "chatAnnouncement";
        field.Type = Thrift.Protocol.TType.List;
        field.ID = 71;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, ChatAnnouncement.Count));
          foreach (global::ThriftMasterData.ChatAnnouncement _iter69 in ChatAnnouncement)
          {
            _iter69.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Field 72 follows the three lists at 69 to 71 and goes back to map framing with I32 keys.
      if (StageAltMode != null && __isset.stageAltMode) {
        field.Name = "stageAltMode";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 72;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, StageAltMode.Count));
          foreach (int _iter70 in StageAltMode.Keys)
          {
            oprot.WriteI32(_iter70);
            StageAltMode[_iter70].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (SocialAchievement != null && __isset.socialAchievement) {
        field.Name = "socialAchievement";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 73;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, SocialAchievement.Count));
          foreach (int _iter71 in SocialAchievement.Keys)
          {
            oprot.WriteI32(_iter71);
            SocialAchievement[_iter71].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (NotificationPopup != null && __isset.notificationPopup) {
        field.Name = "notificationPopup";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 74;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, NotificationPopup.Count));
          foreach (int _iter72 in NotificationPopup.Keys)
          {
            oprot.WriteI32(_iter72);
            NotificationPopup[_iter72].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Fields 75 and 76 both use 64-bit keys, like fields 9 and 14; each key is written by
      // WriteI64 to match the I64 header.
      if (AllySpawn != null && __isset.allySpawn) {
        field.Name = "allySpawn";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 75;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I64, Thrift.Protocol.TType.Struct, AllySpawn.Count));
          foreach (long _iter73 in AllySpawn.Keys)
          {
            oprot.WriteI64(_iter73);
            AllySpawn[_iter73].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (AllyClass != null && __isset.allyClass) {
        field.Name = "allyClass";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 76;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I64, Thrift.Protocol.TType.Struct, AllyClass.Count));
          foreach (long _iter74 in AllyClass.Keys)
          {
            oprot.WriteI64(_iter74);
            AllyClass[_iter74].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Field 77 reverts to I32 keys after the two 64-bit maps at 75 and 76.
      if (EventPvpBoost != null && __isset.eventPvpBoost) {
        field.Name = "eventPvpBoost";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 77;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, EventPvpBoost.Count));
          foreach (int _iter75 in EventPvpBoost.Keys)
          {
            oprot.WriteI32(_iter75);
            EventPvpBoost[_iter75].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (GachaGroup != null && __isset.gachaGroup) {
        field.Name = "gachaGroup";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 78;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, GachaGroup.Count));
          foreach (int _iter76 in GachaGroup.Keys)
          {
            oprot.WriteI32(_iter76);
            GachaGroup[_iter76].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Field 79. Each present map writes its field header, map header, pairs, map end and field
      // end in that fixed order.
      if (SpellEffect != null && __isset.spellEffect) {
        field.Name = "spellEffect";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 79;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, SpellEffect.Count));
          foreach (int _iter77 in SpellEffect.Keys)
          {
            oprot.WriteI32(_iter77);
            SpellEffect[_iter77].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (GuildBankTrade != null && __isset.guildBankTrade) {
        field.Name = "guildBankTrade";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 80;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, GuildBankTrade.Count));
          foreach (int _iter78 in GuildBankTrade.Keys)
          {
            oprot.WriteI32(_iter78);
            GuildBankTrade[_iter78].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Fields 81 to 83 are consecutive int-keyed maps; their blocks differ only in property,
      // flag, name and ID.
      if (UgsDeckTier != null && __isset.ugsDeckTier) {
        field.Name = "ugsDeckTier";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 81;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, UgsDeckTier.Count));
          foreach (int _iter79 in UgsDeckTier.Keys)
          {
            oprot.WriteI32(_iter79);
            UgsDeckTier[_iter79].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (UgsSpawn != null && __isset.ugsSpawn) {
        field.Name = "ugsSpawn";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 82;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, UgsSpawn.Count));
          foreach (int _iter80 in UgsSpawn.Keys)
          {
            oprot.WriteI32(_iter80);
            UgsSpawn[_iter80].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (UgsSearchCost != null && __isset.ugsSearchCost) {
        field.Name = "ugsSearchCost";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 83;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, UgsSearchCost.Count));
          foreach (int _iter81 in UgsSearchCost.Keys)
          {
            oprot.WriteI32(_iter81);
            UgsSearchCost[_iter81].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Field 84. A present map with 2 entries costs 3 + 6 + 8 = 17 bytes in the binary protocol
      // before its two value structs.
      if (EloTier != null && __isset.eloTier) {
        field.Name = "eloTier";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 84;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, EloTier.Count));
          foreach (int _iter82 in EloTier.Keys)
          {
            oprot.WriteI32(_iter82);
            EloTier[_iter82].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Field 85 is a list among int-keyed maps, and its elements keep their list order on the
      // wire.
      if (EloKFactor != null && __isset.eloKFactor) {
        field.Name = "eloKFactor";
        field.Type = Thrift.Protocol.TType.List;
        field.ID = 85;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, EloKFactor.Count));
          foreach (global::ThriftMasterData.EloKFactor _iter83 in EloKFactor)
          {
            _iter83.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Fields 86 through 89 are int-keyed maps with consecutive IDs.
      if (Tournament != null && __isset.tournament) {
        field.Name = "tournament";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 86;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, Tournament.Count));
          foreach (int _iter84 in Tournament.Keys)
          {
            oprot.WriteI32(_iter84);
            Tournament[_iter84].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (TournamentZone != null && __isset.tournamentZone) {
        field.Name = "tournamentZone";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 87;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, TournamentZone.Count));
          foreach (int _iter85 in TournamentZone.Keys)
          {
            oprot.WriteI32(_iter85);
            TournamentZone[_iter85].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (TournamentRound != null && __isset.tournamentRound) {
        field.Name = "tournamentRound";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 88;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, TournamentRound.Count));
          foreach (int _iter86 in TournamentRound.Keys)
          {
            oprot.WriteI32(_iter86);
            TournamentRound[_iter86].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (TournamentReward != null && __isset.tournamentReward) {
        field.Name = "tournamentReward";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 89;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, TournamentReward.Count));
          foreach (int _iter87 in TournamentReward.Keys)
          {
            oprot.WriteI32(_iter87);
            TournamentReward[_iter87].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Field 90 is a list of structs. The declared count must match the elements actually
      // enumerated, as with every list here.
      if (EmbeddedAssetOverride != null && __isset.embeddedAssetOverride) {
        field.Name = "embeddedAssetOverride";
        field.Type = Thrift.Protocol.TType.List;
        field.ID = 90;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, EmbeddedAssetOverride.Count));
          foreach (global::ThriftMasterData.EmbeddedAssetOverride _iter88 in EmbeddedAssetOverride)
          {
            _iter88.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Field 91 is a map that sits between the lists at 90 and 92.
      if (EloWinStreak != null && __isset.eloWinStreak) {
        field.Name = "eloWinStreak";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 91;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, EloWinStreak.Count));
          foreach (int _iter89 in EloWinStreak.Keys)
          {
            oprot.WriteI32(_iter89);
            EloWinStreak[_iter89].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Fields 92 through 95 are four consecutive struct lists written with identical framing.
      if (SoulSacrificePower != null && __isset.soulSacrificePower) {
        field.Name = "soulSacrificePower";
        field.Type = Thrift.Protocol.TType.List;
        field.ID = 92;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, SoulSacrificePower.Count));
          foreach (global::ThriftMasterData.SoulSacrificePower _iter90 in SoulSacrificePower)
          {
            _iter90.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (SoulCrafting != null && __isset.soulCrafting) {
        field.Name = "soulCrafting";
        field.Type = Thrift.Protocol.TType.List;
        field.ID = 93;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, SoulCrafting.Count));
          foreach (global::ThriftMasterData.SoulCrafting _iter91 in SoulCrafting)
          {
            _iter91.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (GearCrafting != null && __isset.gearCrafting) {
        field.Name = "gearCrafting";
        field.Type = Thrift.Protocol.TType.List;
        field.ID = 94;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, GearCrafting.Count));
          foreach (global::ThriftMasterData.GearCrafting _iter92 in GearCrafting)
          {
            _iter92.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (MaxLevelBoost != null && __isset.maxLevelBoost) {
        field.Name = "maxLevelBoost";
        field.Type = Thrift.Protocol.TType.List;
        field.ID = 95;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, MaxLevelBoost.Count));
          foreach (global::ThriftMasterData.MaxLevelBoost _iter93 in MaxLevelBoost)
          {
            _iter93.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Field 96 switches to string keys again, like fields 51 and 52; each key goes out through
      // WriteString before its value.
      if (InfoSource != null && __isset.infoSource) {
        field.Name = "infoSource";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 96;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.String, Thrift.Protocol.TType.Struct, InfoSource.Count));
          foreach (string _iter94 in InfoSource.Keys)
          {
            oprot.WriteString(_iter94);
            InfoSource[_iter94].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Field 97 returns to I32 keys directly after the string-keyed field 96.
      if (InfoPopup != null && __isset.infoPopup) {
        field.Name = "infoPopup";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 97;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, InfoPopup.Count));
          foreach (int _iter95 in InfoPopup.Keys)
          {
            oprot.WriteI32(_iter95);
            InfoPopup[_iter95].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (ShopBundle != null && __isset.shopBundle) {
        field.Name = "shopBundle";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 98;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, ShopBundle.Count));
          foreach (int _iter96 in ShopBundle.Keys)
          {
            oprot.WriteI32(_iter96);
            ShopBundle[_iter96].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (ShopAsc != null && __isset.shopAsc) {
        field.Name = "shopAsc";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 99;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, ShopAsc.Count));
          foreach (int _iter97 in ShopAsc.Keys)
          {
            oprot.WriteI32(_iter97);
            ShopAsc[_iter97].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Field 100 is the first three-digit ID. IDs fit easily in the 16-bit field ID, which tops
      // out at 32767.
      if (ShopGold != null && __isset.shopGold) {
        field.Name = "shopGold";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 100;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, ShopGold.Count));
          foreach (int _iter98 in ShopGold.Keys)
          {
            oprot.WriteI32(_iter98);
            ShopGold[_iter98].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Fields 101, 102 and 104 are string-keyed maps, with the int-keyed field 103 between them;
      // each map declares its own key type in its header.
      if (PurchaseReward != null && __isset.purchaseReward) {
        field.Name = "purchaseReward";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 101;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.String, Thrift.Protocol.TType.Struct, PurchaseReward.Count));
          foreach (string _iter99 in PurchaseReward.Keys)
          {
            oprot.WriteString(_iter99);
            PurchaseReward[_iter99].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (AllCommandersPerGacha != null && __isset.allCommandersPerGacha) {
        field.Name = "allCommandersPerGacha";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 102;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.String, Thrift.Protocol.TType.Struct, AllCommandersPerGacha.Count));
          foreach (string _iter100 in AllCommandersPerGacha.Keys)
          {
            oprot.WriteString(_iter100);
            AllCommandersPerGacha[_iter100].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (ShopItem != null && __isset.shopItem) {
        field.Name = "shopItem";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 103;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, ShopItem.Count));
          foreach (int _iter101 in ShopItem.Keys)
          {
            oprot.WriteI32(_iter101);
            ShopItem[_iter101].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (AvailableFeature != null && __isset.availableFeature) {
        field.Name = "availableFeature";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 104;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.String, Thrift.Protocol.TType.Struct, AvailableFeature.Count));
          foreach (string _iter102 in AvailableFeature.Keys)
          {
            oprot.WriteString(_iter102);
            AvailableFeature[_iter102].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (DefeatInfo != null && __isset.defeatInfo) {
        field.Name = "defeatInfo";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 105;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, DefeatInfo.Count));
          foreach (int _iter103 in DefeatInfo.Keys)
          {
            oprot.WriteI32(_iter103);
            DefeatInfo[_iter103].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Field 106 is int-keyed. Nothing in this block depends on the value of any other property.
      if (EventPvpSPCost != null && __isset.eventPvpSPCost) {
        field.Name = "eventPvpSPCost";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 106;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, EventPvpSPCost.Count));
          foreach (int _iter104 in EventPvpSPCost.Keys)
          {
            oprot.WriteI32(_iter104);
            EventPvpSPCost[_iter104].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Field 107. A null RaidBoss with a raised flag writes nothing, the same as a cleared flag.
      if (RaidBoss != null && __isset.raidBoss) {
        field.Name = "raidBoss";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 107;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, RaidBoss.Count));
          foreach (int _iter105 in RaidBoss.Keys)
          {
            oprot.WriteI32(_iter105);
            RaidBoss[_iter105].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Field 108. Count and the keys come from the same property read twice, so both describe the
      // same collection at the time of writing.
      if (CommanderStatsMultiplier != null && __isset.commanderStatsMultiplier) {
        field.Name = "commanderStatsMultiplier";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 108;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, CommanderStatsMultiplier.Count));
          foreach (int _iter106 in CommanderStatsMultiplier.Keys)
          {
            oprot.WriteI32(_iter106);
            CommanderStatsMultiplier[_iter106].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (RaidBossAssetDefinition != null && __isset.raidBossAssetDefinition) {
        field.Name = "raidBossAssetDefinition";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 109;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, RaidBossAssetDefinition.Count));
          foreach (int _iter107 in RaidBossAssetDefinition.Keys)
          {
            oprot.WriteI32(_iter107);
            RaidBossAssetDefinition[_iter107].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Field 110 is a list among maps; like field 112, it carries struct elements in list order.
      if (RaidBossSkillAnimReference != null && __isset.raidBossSkillAnimReference) {
        field.Name = "raidBossSkillAnimReference";
        field.Type = Thrift.Protocol.TType.List;
        field.ID = 110;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, RaidBossSkillAnimReference.Count));
          foreach (global::ThriftMasterData.RaidBossSkillAnimReference _iter108 in RaidBossSkillAnimReference)
          {
            _iter108.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (RaidBossSkillStat != null && __isset.raidBossSkillStat) {
        field.Name = "raidBossSkillStat";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 111;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, RaidBossSkillStat.Count));
          foreach (int _iter109 in RaidBossSkillStat.Keys)
          {
            oprot.WriteI32(_iter109);
            RaidBossSkillStat[_iter109].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (RaidBossEncounterRules != null && __isset.raidBossEncounterRules) {
        field.Name = "raidBossEncounterRules";
        field.Type = Thrift.Protocol.TType.List;
        field.ID = 112;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, RaidBossEncounterRules.Count));
          foreach (global::ThriftMasterData.RaidBossEncounterRules _iter110 in RaidBossEncounterRules)
          {
            _iter110.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Fields 113, 114 and 116 use 64-bit keys. The header says I64, and each key is written by
      // WriteI64 at full 8-byte width in the binary protocol.
      if (StageRaidBossInfo != null && __isset.stageRaidBossInfo) {
        field.Name = "stageRaidBossInfo";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 113;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I64, Thrift.Protocol.TType.Struct, StageRaidBossInfo.Count));
          foreach (long _iter111 in StageRaidBossInfo.Keys)
          {
            oprot.WriteI64(_iter111);
            StageRaidBossInfo[_iter111].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (StageMapRaidBossInfo != null && __isset.stageMapRaidBossInfo) {
        field.Name = "stageMapRaidBossInfo";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 114;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I64, Thrift.Protocol.TType.Struct, StageMapRaidBossInfo.Count));
          foreach (long _iter112 in StageMapRaidBossInfo.Keys)
          {
            oprot.WriteI64(_iter112);
            StageMapRaidBossInfo[_iter112].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Field 115 is int-keyed while its neighbours at 114 and 116 use 64-bit keys, so key width
      // must be checked per block when editing.
      if (Recipe != null && __isset.recipe) {
        field.Name = "recipe";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 115;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, Recipe.Count));
          foreach (int _iter113 in Recipe.Keys)
          {
            oprot.WriteI32(_iter113);
            Recipe[_iter113].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (SquadRestriction != null && __isset.squadRestriction) {
        field.Name = "squadRestriction";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 116;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I64, Thrift.Protocol.TType.Struct, SquadRestriction.Count));
          foreach (long _iter114 in SquadRestriction.Keys)
          {
            oprot.WriteI64(_iter114);
            SquadRestriction[_iter114].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Field 117 is the highest ID written. A new field with a higher ID belongs after this block
      // to keep the written IDs ascending.
      if (MaterialPrice != null && __isset.materialPrice) {
        field.Name = "materialPrice";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 117;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, MaterialPrice.Count));
          foreach (int _iter115 in MaterialPrice.Keys)
          {
            oprot.WriteI32(_iter115);
            MaterialPrice[_iter115].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Writes the stop marker that ends the field sequence; without it a reader would go on
      // reading into whatever follows this struct. It comes after all optional blocks, so it
      // closes whichever fields were present. In the binary protocol it is a single byte.
      oprot.WriteFieldStop();
      // Pairs with the WriteStructBegin at the top. In the compact protocol it restores the
      // last-field ID saved there. The same begin/end pairing inside each nested value's Write is
      // what keeps this struct's own ID tracking intact between fields.
      oprot.WriteStructEnd();
    }
  }
}
