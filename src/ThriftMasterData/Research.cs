/*
 * Holds the master-data parameters of one research item, converts them to and from a Thrift
 * struct, and answers state questions against the player's progress. Fields 1 to 13 are required
 * and always written. EffTarget and BgImageId (IDs 14 and 15) are optional: their setters raise
 * flags in __isset, and Write emits them only when flagged. IsUnlocked and IsComplete search the
 * Gamer model's completed research IDs. The two static lookups scan or index its in-progress
 * research to relate research IDs to commander IDs, and both return 0 for no match.
 */
namespace ThriftMasterData
{

	/// <summary>
	/// 研究毎のパラメータ
	/// </summary>
	[System.Serializable]
	public class Research : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
	{
		#region "isset"

		/// <summary>
		/// Isset struct
		/// </summary>
		[System.Serializable]
		public struct Isset
		{
			/// <summary>
			/// Fields Indicators
			/// </summary>
            public bool effTarget;
			/// <summary>
			/// Fields Indicators
			/// </summary>
            public bool bgImageId;
		}
		#endregion

		#region "protected fields"

		/// <summary>
		/// Backing fields for the optional properties; set them through EffTarget and BgImageId so
		/// the matching __isset flag is raised, because a value stored here directly would be left
		/// out by Write.
		/// </summary>
		private int _effTarget;
		private string _bgImageId;
		#endregion

		#region "public isset"

		/// <summary>
		/// Public, so callers can inspect or clear a flag; a cleared flag makes Write omit that
		/// field even when a value is stored.
		/// </summary>
		public Isset __isset;
		#endregion
		#region "public method"

		/// <summary>
		/// Leaves every property at its default and both optional flags false; Read fills the
		/// object from a stream.
		/// </summary>
		public Research()
		{
		}

		/// <summary>
		/// Sets only the required fields; EffTarget and BgImageId stay unset with their flags
		/// false, so Write leaves them out until they are assigned.
		/// </summary>
		public Research(int id, bool repeat, string name, string description, int tree, int effect, double value, double duration, int inputType, int input, System.Collections.Generic.List<int> requires, int col, int row) : this()
		{
			this.Id = id;
			this.Repeat = repeat;
			this.Name = name;
			this.Description = description;
			this.Tree = tree;
			this.Effect = effect;
			this.Value = value;
			this.Duration = duration;
			this.InputType = inputType;
			this.Input = input;
			// The list reference is stored as given, and Write and IsUnlocked read Requires.Count
			// directly, so it must not be null.
			this.Requires = requires;
			this.Col = col;
			this.Row = row;
		}

		#region Complete

		/// <summary>
		/// すべての前提研究を達成しているか？ これをもとにUIが変わる
		/// </summary>
		public bool IsUnlocked { 
			get { 
				// No prerequisites means the item counts as unlocked without touching the Gamer
				// model.
				if (Requires.Count == 0){
					return true;
				}
				
				// Only reached when there are prerequisites; the completed IDs come from the Gamer
				// model held by SuperNovaModelManager.
				Gamer gamer = BridaFen.Common.SuperNovaModelManager.Instance.Get<Gamer>();
				var comItems = gamer.Research.CompleteItems;
				// BinarySearch needs an ascending array, so the completed IDs are sorted before
				// any prerequisite is looked up.
				System.Array.Sort(comItems);
				// Every prerequisite must be completed, an AND over Requires. With Requires [101,
				// 205] and completed IDs [205, 3, 101], sorting gives [3, 101, 205], both searches
				// return an index of 0 or more, and the result is true. If 205 were missing, its
				// search would return a negative number and the getter would return false at once.
				foreach (var researchId in Requires)
				{
					var res = System.Array.BinarySearch(comItems, researchId);
					if (res<0){
						return false;
					}
				}
				return true;
			}
		} 
		/// <summary>
		/// この研究を完了済みか？
		/// </summary>
		public bool IsComplete { 
			get { 
				// Same sort-then-search as IsUnlocked, applied to this item's own Id; a negative
				// BinarySearch result means not completed.
				var comItems = BridaFen.Common.SuperNovaModelManager.Instance.Get<Gamer>().Research.CompleteItems;
				System.Array.Sort(comItems);
				return System.Array.BinarySearch(comItems, this.Id)>=0;
			}
		} 

		/// <summary>
		/// 指定キャラが研究中でないかどうか？
		/// </summary>
		/// <param name="commanderId"></param>
		/// <returns>研究に割り当てられているならその研究ID。キャラが未研究なら0。</returns>
		public static int GetAssignedResearch(int commanderId){
			// Scans all in-progress research and returns the Id of the first entry, in the
			// dictionary's enumeration order, whose AssignedCharacter equals commanderId. A result
			// of 0 is read as the commander not being assigned.
			foreach (var research in BridaFen.Common.SuperNovaModelManager.Instance.Get<Gamer>().Research.ProgressingItems.Values){
				if (research.AssignedCharacter==commanderId){
					return research.Id;
				}
			}
			return 0;
		}
		/// <summary>
		/// 指定研究にキャラが割当たってるかどうか
		/// </summary>
		/// <param name="researchId"></param>
		/// <returns>割り当てられているなら割当たってるキャラID。研究に誰も割当たってないなら0。</returns>
		public static int GetAssignedCommander(int researchId){
			int commanderId = 0;
			// ProgressingItems is looked up with the research ID's string form, so its keys are
			// expected to be decimal strings such as "42" for research 42.
			var res = BridaFen.Common.SuperNovaModelManager.Instance.Get<Gamer>().Research.ProgressingItems.TryGetValue(researchId.ToString());
			// A null result is treated as no entry, which leaves commanderId at 0.
			if (res!=null){
				commanderId = res.AssignedCharacter;
			}
			return commanderId;
		}
		#endregion
		#endregion

		#region "public field"

		/// <summary>
		/// ID
		/// </summary>
		public int Id { get; set; }

		/// <summary>
		/// 繰り返し実行可能？
		/// </summary>
		public bool Repeat { get; set; }

		/// <summary>
		/// 研究名
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// 研究詳細
		/// </summary>
		public string Description { get; set; }

		/// <summary>
		/// 研究種別
		/// </summary>
		public int Tree { get; set; }

		/// <summary>
		/// 効果エフェクト
		/// </summary>
		public int Effect { get; set; }

		/// <summary>
		/// 増減値
		/// </summary>
		public double Value { get; set; }

		/// <summary>
		/// かかる時間（分）
		/// </summary>
		public double Duration { get; set; }

		/// <summary>
		/// 投資タイプ（資源、キャラ）
		/// </summary>
		public int InputType { get; set; }

		/// <summary>
		/// 必要な投資
		/// </summary>
		public int Input { get; set; }

		/// <summary>
		/// 必要な前提研究。AプラスBのようなAかつBの要求を満たす組み合わせ。
		/// </summary>
		public System.Collections.Generic.List<int> Requires { get; set; }

		/// <summary>
		/// 研究図における列
		/// </summary>
		public int Col { get; set; }

		/// <summary>
		/// 研究図における行
		/// </summary>
		public int Row { get; set; }

		/// <summary>
		/// キャラ対象タイプ
		/// </summary>
		public int EffTarget
		{
			get
			{
				return this._effTarget;
			}
			set
			{
				// Any assignment, even of 0, raises the flag, so Write will then emit field 14.
				this.__isset.effTarget = true;
				this._effTarget = value;
			}
		}

		/// <summary>
		/// 背景画像ID
		/// </summary>
		public string BgImageId
		{
			get
			{
				return this._bgImageId;
			}
			set
			{
				// Assigning null still raises the flag, but Write also checks for null, so a null
				// BgImageId is never written.
				this.__isset.bgImageId = true;
				this._bgImageId = value;
			}
		}
		#endregion

		/// <summary>
		/// Reads fields until the Stop marker, keeping each required field's arrival in a local
		/// flag; fields with an unexpected wire type or an unknown ID are skipped rather than
		/// failing.
		/// </summary>
		public void Read(Thrift.Protocol.TProtocol iprot)
		{
			bool isset_id = false;
			bool isset_repeat = false;
			bool isset_name = false;
			bool isset_description = false;
			bool isset_tree = false;
			bool isset_effect = false;
			bool isset_value = false;
			bool isset_duration = false;
			bool isset_inputType = false;
			bool isset_input = false;
			bool isset_requires = false;
			bool isset_col = false;
			bool isset_row = false;
			iprot.ReadStructBegin();
			while (true)
			{
				Thrift.Protocol.TField field = iprot.ReadFieldBegin();
				if (field.Type == Thrift.Protocol.TType.Stop)
				{
					break;
				}
				switch (field.ID)
				{
					case 1:
						if (field.Type == Thrift.Protocol.TType.I32)
						{
							this.Id = iprot.ReadI32();
							isset_id = true;
						}
						else
						{
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 2:
						if (field.Type == Thrift.Protocol.TType.Bool)
						{
							this.Repeat = iprot.ReadBool();
							isset_repeat = true;
						}
						else
						{
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 3:
						if (field.Type == Thrift.Protocol.TType.String)
						{
							this.Name = iprot.ReadString();
							isset_name = true;
						}
						else
						{
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 4:
						if (field.Type == Thrift.Protocol.TType.String)
						{
							this.Description = iprot.ReadString();
							isset_description = true;
						}
						else
						{
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 5:
						if (field.Type == Thrift.Protocol.TType.I32)
						{
							this.Tree = iprot.ReadI32();
							isset_tree = true;
						}
						else
						{
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 6:
						if (field.Type == Thrift.Protocol.TType.I32)
						{
							this.Effect = iprot.ReadI32();
							isset_effect = true;
						}
						else
						{
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 7:
						if (field.Type == Thrift.Protocol.TType.Double)
						{
							this.Value = iprot.ReadDouble();
							isset_value = true;
						}
						else
						{
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 8:
						if (field.Type == Thrift.Protocol.TType.Double)
						{
							this.Duration = iprot.ReadDouble();
							isset_duration = true;
						}
						else
						{
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 9:
						if (field.Type == Thrift.Protocol.TType.I32)
						{
							this.InputType = iprot.ReadI32();
							isset_inputType = true;
						}
						else
						{
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 10:
						if (field.Type == Thrift.Protocol.TType.I32)
						{
							this.Input = iprot.ReadI32();
							isset_input = true;
						}
						else
						{
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 11:
						if (field.Type == Thrift.Protocol.TType.List)
						{
							{
								// A fresh list replaces any earlier Requires, and its length comes
								// from the list header read next; each element is read as I32
								// whatever element type the header states.
								this.Requires = new System.Collections.Generic.List<int>();
								Thrift.Protocol.TList _list58 = iprot.ReadListBegin();
								for (int _i59 = 0; _i59 < _list58.Count; ++_i59)
								{
									int _elem60 = 0;
									_elem60 = iprot.ReadI32();
									this.Requires.Add(_elem60);
								}
								iprot.ReadListEnd();
							}
							isset_requires = true;
						}
						else
						{
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 12:
						if (field.Type == Thrift.Protocol.TType.I32)
						{
							this.Col = iprot.ReadI32();
							isset_col = true;
						}
						else
						{
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 13:
						if (field.Type == Thrift.Protocol.TType.I32)
						{
							this.Row = iprot.ReadI32();
							isset_row = true;
						}
						else
						{
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 14:
						if (field.Type == Thrift.Protocol.TType.I32)
						{
							// Assigning through the property raises __isset.effTarget, so an item
							// that is read and then written keeps field 14; no local flag is kept
							// because the field is optional.
							this.EffTarget = iprot.ReadI32();
						}
						else
						{
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 15:
						if (field.Type == Thrift.Protocol.TType.String)
						{
							// Likewise raises __isset.bgImageId, so field 15 survives a
							// read-then-write round trip.
							this.BgImageId = iprot.ReadString();
						}
						else
						{
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					default:
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						break;
				}
                iprot.ReadFieldEnd();
			}
            iprot.ReadStructEnd();
			// Only the 13 required fields are checked, and only after the struct end; a missing
			// one throws INVALID_DATA while the fields read so far stay assigned.
			if (!isset_id)
				throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
			if (!isset_repeat)
				throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
			if (!isset_name)
				throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
			if (!isset_description)
				throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
			if (!isset_tree)
				throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
			if (!isset_effect)
				throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
			if (!isset_value)
				throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
			if (!isset_duration)
				throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
			if (!isset_inputType)
				throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
			if (!isset_input)
				throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
			if (!isset_requires)
				throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
			if (!isset_col)
				throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
			if (!isset_row)
				throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
		}

		/// <summary>
		/// Writes fields 1 to 13 unconditionally in ID order, then the optional ones only when
		/// their flags allow, and ends with the stop marker that Read's loop needs.
		/// </summary>
		public void Write(Thrift.Protocol.TProtocol oprot)
		{
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("Research");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			field.Name = "id";
			field.Type = Thrift.Protocol.TType.I32;
			field.ID = 1;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(Id);
			oprot.WriteFieldEnd();
			field.Name = "repeat";
			field.Type = Thrift.Protocol.TType.Bool;
			field.ID = 2;
			oprot.WriteFieldBegin(field);
			oprot.WriteBool(Repeat);
			oprot.WriteFieldEnd();
			field.Name = "name";
			field.Type = Thrift.Protocol.TType.String;
			field.ID = 3;
			oprot.WriteFieldBegin(field);
			oprot.WriteString(Name);
			oprot.WriteFieldEnd();
			field.Name = "description";
			field.Type = Thrift.Protocol.TType.String;
			field.ID = 4;
			oprot.WriteFieldBegin(field);
			oprot.WriteString(Description);
			oprot.WriteFieldEnd();
			field.Name = "tree";
			field.Type = Thrift.Protocol.TType.I32;
			field.ID = 5;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(Tree);
			oprot.WriteFieldEnd();
			field.Name = "effect";
			field.Type = Thrift.Protocol.TType.I32;
			field.ID = 6;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(Effect);
			oprot.WriteFieldEnd();
			field.Name = "value";
			field.Type = Thrift.Protocol.TType.Double;
			field.ID = 7;
			oprot.WriteFieldBegin(field);
			oprot.WriteDouble(Value);
			oprot.WriteFieldEnd();
			field.Name = "duration";
			field.Type = Thrift.Protocol.TType.Double;
			field.ID = 8;
			oprot.WriteFieldBegin(field);
			oprot.WriteDouble(Duration);
			oprot.WriteFieldEnd();
			field.Name = "inputType";
			field.Type = Thrift.Protocol.TType.I32;
			field.ID = 9;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(InputType);
			oprot.WriteFieldEnd();
			field.Name = "input";
			field.Type = Thrift.Protocol.TType.I32;
			field.ID = 10;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(Input);
			oprot.WriteFieldEnd();
			field.Name = "requires";
			field.Type = Thrift.Protocol.TType.List;
			field.ID = 11;
			oprot.WriteFieldBegin(field);
			{
				// The list header carries the I32 element type and the count, and Read uses that
				// count to know how many elements follow.
				oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.I32, Requires.Count));
				foreach (int _iter61 in Requires)
				{
					oprot.WriteI32(_iter61);
				}
				oprot.WriteListEnd();
			}
			oprot.WriteFieldEnd();
			field.Name = "col";
			field.Type = Thrift.Protocol.TType.I32;
			field.ID = 12;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(Col);
			oprot.WriteFieldEnd();
			field.Name = "row";
			field.Type = Thrift.Protocol.TType.I32;
			field.ID = 13;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(Row);
			oprot.WriteFieldEnd();
			// An unset EffTarget is left out entirely rather than written as 0.
			if (__isset.effTarget)
			{
				field.Name = "effTarget";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 14;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(EffTarget);
				oprot.WriteFieldEnd();
			}
			// Both a non-null value and a raised flag are needed, so a flagged null is skipped.
			if (BgImageId != null && __isset.bgImageId)
			{
				field.Name = "bgImageId";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 15;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(BgImageId);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// EffTarget and BgImageId are printed whether or not their flags are set, so an unset
		/// EffTarget shows 0 and an unset BgImageId shows nothing after its label.
		/// </summary>
		public override string ToString()
		{
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("Research(");
			__sb.Append("Id: ");
			__sb.Append(Id);
			__sb.Append(",Repeat: ");
			__sb.Append(Repeat);
			__sb.Append(",Name: ");
			__sb.Append(Name);
			__sb.Append(",Description: ");
			__sb.Append(Description);
			__sb.Append(",Tree: ");
			__sb.Append(Tree);
			__sb.Append(",Effect: ");
			__sb.Append(Effect);
			__sb.Append(",Value: ");
			__sb.Append(Value);
			__sb.Append(",Duration: ");
			__sb.Append(Duration);
			__sb.Append(",InputType: ");
			__sb.Append(InputType);
			__sb.Append(",Input: ");
			__sb.Append(Input);
			__sb.Append(",Requires: ");
			__sb.Append(Requires);
			__sb.Append(",Col: ");
			__sb.Append(Col);
			__sb.Append(",Row: ");
			__sb.Append(Row);
			__sb.Append(",EffTarget: ");
			__sb.Append(EffTarget);
			__sb.Append(",BgImageId: ");
			__sb.Append(BgImageId);
			__sb.Append(")");
			return __sb.ToString();
		}
	}
}
