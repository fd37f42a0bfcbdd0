/*
 * A deck type derived from SpDeck. It reads its cooldown cost from the cooldown_ugs_cost key
 * value, falling back to the base cost, and its ShiftDeckLeft leaves the deck unchanged.
 */
using UnityEngine;
using ThriftMasterData;
using System;

public class UgsDeck : SpDeck {
    public UgsDeck()
        :
        base()
    {
    
    }

    public override System.Object Clone( )
    {
        UgsDeck live_deck = new UgsDeck();
        // The character and cooldown arrays are copied, so changes to the clone leave this deck
        // untouched; BehaviorMod is assigned directly.
        live_deck.CharacterIds = (int[])CharacterIds.Clone();

        live_deck.CooldownMod = (int[])CooldownMod.Clone();
        live_deck.BehaviorMod = this.BehaviorMod;
        return live_deck;
    }


    protected override int CooldownCost
    {
        get
        {
            return ThriftMasterData.KeyValue.GetIntValue("cooldown_ugs_cost", base.CooldownCost);
        }
    }
    
    public override void ShiftDeckLeft( )
    {
    }
    
}
