/*
 * Holds the state shared by all equipment types; concrete equipment classes derive from this
 * abstract class. The two public constructors fill the ownership fields from a server equipment
 * record or from an id alone, and subclasses fill the stats, name, rarity and price through
 * protected setters. TotalStats and GetAllStats read the four stat properties, so they reflect
 * whatever values a subclass has set.
 */
using System;
using BridaFen.Supernova.Client;
using ThriftMasterData;

///<summary>
///Equipment stats
///</summary>
public abstract class EquipmentStats
{
	/// <summary>
	/// IsInUse and EquippedBy have private setters, so through this constructor they stay false and
	/// 0 for every subclass.
	/// </summary>
	protected EquipmentStats()
	{
		
	}
	
	/// <summary>
	/// Initializes a new instance of the EquipmentStats class for a 
	/// server owned Gamer.Equipment object
	/// </summary>
	public EquipmentStats(Gamer.Equipment equipment)
	{
		// A nonzero EquippedBy marks the item as equipped; zero means no character holds it.
		IsInUse = equipment.EquippedBy != 0;
		EquippedBy = equipment.EquippedBy;
		UUID = equipment.UUID;
		DateAquired = ServerTime.UnixTimeStampToDateTime(equipment.ObtainedAt);
		ID = equipment.Id;
		Craftable = false;
	}		
	
	public EquipmentStats(int equipmentId)
	{
		IsInUse = false;
		EquippedBy = 0;
		UUID = 0;
		// An item built from an id alone has no owner record, so the acquisition time is
		// DateTime.MinValue.
		DateAquired = DateTime.MinValue;
		ID = equipmentId;
		Craftable = false;
	}
	
	public int Rarity { get; protected set; }
	public int Wisdom { get; protected set; }
	public int Hp { get; protected set; }
	public int Attack { get; protected set; }
	public int Defense  { get; protected set; }
    public bool IsInUse { get; private set; }

    /// <summary>
    /// Gets the name.
    /// </summary>
    /// <value>The name.</value>
    public string Name { get; protected set; }
	public int EquippedBy{ get; private set; }
	public int UUID{ get; protected set; }
	public DateTime DateAquired{ get; protected set; }
	public int SellValue{ get; protected set; }
	public Const.ProductType ProductType{ get; protected set; }
	public virtual bool IsClickable { get { return true; } }
	public int ID { get; protected set; }
	public int TotalStats
	{
		get
		{
			// Adds the four stats; for example Hp 100, Attack 20, Defense 15 and Wisdom 5 give
			// 140.
			return Hp + Attack + Defense + Wisdom;
		}
	}
	public virtual bool SupportStats
	{
		get
		{
			return true;
		}
	}
		
	public bool Craftable
	{
		get;
		protected set;
	}
	
	public BaseStats GetAllStats()
	{
		return new BaseStats(Hp,Attack,Defense,Wisdom);
	}
}
