/// <summary>
/// Kinds of equipment a commander wears (Gamer.Character.CharacterEquipment.Type).
/// </summary>
public static class EquipmentMasterData
{
    public enum EquipmentType
    {
        SOUL = 1,
        EQUIPMENT = 2,
    }
}
