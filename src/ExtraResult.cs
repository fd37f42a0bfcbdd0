/*
 * Wraps one extra result item whose loosely typed JSON contents can be re-read as one of the
 * nested contents classes. The numeric type field is exposed as a product-type enum, and
 * GetContents converts the contents into the shape the caller asks for.
 */
using System;
using Newtonsoft.Json;

public class ExtraResult
{
    [JsonProperty("type")]
    public int type { get; set; }
    
    /// <summary>
    /// Casts the raw number without checking it, so a value outside the enum still yields a Type.
    /// </summary>
    public Const.ProductType Type { get { return (Const.ProductType) type; } }

    public bool isFeatured { get; set; }
    public string featuredText { get; set; }
    
    [JsonProperty("contents")]
    public object Contents{ get; set; }
    
    /// <summary>
    /// Round-trips Contents through JSON text to turn the untyped object into T; fields absent from
    /// the JSON keep their defaults, such as 0.
    /// </summary>
    public T GetContents<T>() where T : BaseContents
    {
        return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(Contents));
    }

    public class BaseContents
    {
        [JsonProperty("type")]
        public string Type;
    }

    public class ItemContents: BaseContents
    {
        [JsonProperty("itemId")]
        public int ItemId;
        [JsonProperty("baseValue")]
        public int BaseValue;
        [JsonProperty("earnValue")]
        public int EarnValue;
        [JsonProperty("resultValue")]
        public int ResultValue;
    }

    public class CharacterContents: BaseContents
    {
        [JsonProperty("charId")]
        public int CharId;
        [JsonProperty("value")]
        public int Value;
    }

    public class GearContents: BaseContents
    {
        [JsonProperty("uuid")]
        public int Uuid;
        [JsonProperty("gearId")]
        public int GearId;
    }

    public class SoulContents: BaseContents
    {
        [JsonProperty("uuid")]
        public int Uuid;
        [JsonProperty("soulId")]
        public int SoulId;
    }

    public class ASCContents: BaseContents
    {
        [JsonProperty("currencyId")]
        public int CurrencyId;
        [JsonProperty("baseValue")]
        public int BaseValue;
        [JsonProperty("earnValue")]
        public int EarnValue;
        [JsonProperty("resultValue")]
        public int ResultValue;
    }
}
