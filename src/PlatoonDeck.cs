/// <summary>
/// SP deck used for platoons: its clone copies ids, cooldown mods and behavior mod into a new
/// PlatoonDeck, and its per-slot SP price comes from the "cooldown_platoon_cost" master key, with
/// the inherited 5 as the default.
/// </summary>
public class PlatoonDeck  : SpDeck
{
    public PlatoonDeck()
    {
    }

    public override object Clone()
    {
        var clone = new PlatoonDeck();
        clone.CharacterIds = (int[])this.CharacterIds.Clone();
        clone.CooldownMod = (int[])this.CooldownMod.Clone();
        clone.BehaviorMod = this.BehaviorMod;

        return clone;
    }

    /// <summary>
    /// Compacts filled slots to the front and keeps their order, moving each slot's cooldown mod
    /// with its character; vacated slots get id 0 and mod 0. Example: ids [0,7,0,9] with mods
    /// [0,-1,0,-2] become [7,9,0,0] and [-1,-2,0,0].
    /// </summary>
    public override void ShiftDeckLeft()
    {
        var index = 0;
        for (var i = 0; i < CharacterIds.Length; ++i)
        {
            if (CharacterIds[i] == 0)
            {
                continue;
            }

            if (index < i)
            {
                CharacterIds[index] = CharacterIds[i];
                CharacterIds[i] = 0;
                
                CooldownMod[index] = CooldownMod[i];
                CooldownMod[i] = 0;
            }

            index++;
        }
    }

    protected override int CooldownCost
    {
        get    { return ThriftMasterData.KeyValue.GetIntValue("cooldown_platoon_cost", base.CooldownCost);    }
    }
}
