/*
 * Wraps each equipment action in a static call. Each call gates the action on combat or stage
 * state, posts a hand-built JSON body to a server endpoint through BBRequest, and invokes the
 * caller's callback from the response handler. The Confirm and SelectEquipment methods only push
 * popups whose buttons chain into these actions, so the order is popup, combat check, request,
 * then callback. When a check blocks, a "cannot edit" popup is shown and the callback is never
 * invoked. None of the response handlers here read response.Success before continuing.
 */
using BridaFen.Common;
using BridaFen.MVP;
using BridaFen.Supernova.Client;
using System;

public class EquipmentManager : Singleton<EquipmentManager> {

    /// <summary>
    /// Unequips the stats. On successfull unequip the passed Action visitor will be called
    /// </summary>
    public static void Unequip(IGamerCharacterStats stats, int equipmentIndex, Action next)
    {
        // An empty slot skips the request, and next runs immediately.
        EquipmentStats equipment = stats.GetEquipmentAtIndex(equipmentIndex);

        if(equipment != null)
        {
            EquipmentManager.Unequip(equipment,next);
        }
        else if (next != null)
        {
            next();
        }
    }

    /// <summary>
    /// Unequips stats, and calls next action if successfull
    /// </summary>
    public static void Unequip(EquipmentStats stats, Action next)
    {
        Gamer.Character character = null;
        // The wearer is looked up by EquippedBy as a string key. If no character matches, for
        // example an unworn item, nothing is posted and next is never called.
        if(SuperNovaModelManager.Instance.Get<Gamer>().Characters.TryGetValue(stats.EquippedBy.ToString(), out character))
        {
            CheckForInCombat(stats, () =>
            {
                // Doubled braces are literal braces in string.Format. uuid 12, type 3 and
                // character 5 give {"uuid":12, "type":3, "char_id":5}.
                var parms = string.Format("{{\"uuid\":{0}, \"type\":{1}, \"char_id\":{2}}}",
                                                            stats.UUID,
                                                            (int)stats.ProductType,
                                                            character.CharacterId);

                BBRequest.Instance.Post<SupernovaResponseData<SyncResponse>>(
                    "/equipment/unequip",
                        parms,
                        response =>
                        {
                            // Runs whatever the response was.
                            if (next != null)
                            {
                                next();
                            }
                        });
            });
        }
    }

    /// <summary>
    /// equips the specified stats, calls next action if successful
    /// </summary>
    public static void Equip(EquipmentStats stats, int index, int characterId, Action next)
    {
        // The combat check uses the item being equipped, so it blocks when the item's current
        // wearer is fighting, not the target character.
        CheckForInCombat(stats, () =>
        {
            // characterId is the receiving character and index is the slot number sent as-is.
            var parms = string.Format("{{\"char_id\":{0}, \"uuid\":{1}, \"type\":{2}, \"slot\":{3}}}",
                                                            characterId,
                                                            stats.UUID,
                                                            (int)stats.ProductType,
                                                            index);

            BBRequest.Instance.Post<SupernovaResponseData<SyncResponse>>(
                    "/equipment/equip",
                        parms,
                        response =>
                        {
                            if (next != null)
                            {
                                next();
                            }
                        });
        });
    }

    /// <summary>
    /// unequips all the specified stats, calls next action if successful
    /// </summary>
    public static void UnequipAll(IGamerCharacterStats stats, Action next)
    {
        // This overload checks the character itself rather than any one item.
        CheckForInCombat(stats, () =>
        {
            var parms = string.Format("{{\"char_id\":{0}}}",
                                                            stats.Id);

            BBRequest.Instance.Post<SupernovaResponseData<SyncResponse>>(
                    "/equipment/unequipAll",
                        parms,
                        response =>
                        {
                            if (next != null)
                            {
                                next();
                            }
                        });
        });
    }

    public static void UnequipAllCommanders(Const.DeckType deckType, Action next)
    {
        // This is gated on the player being inside a stage rather than on per-character combat.
        // The request carries no body.
        if (ValidateIfInStageAndShowPopUp())
        {
            return;
        }

        BBRequest.Instance.Post<SupernovaResponseData<SyncResponse>>(
            "/equipment/unequipAllCommanders",
                null,
                response =>
                {
                    if (next != null)
                    {
                        next();
                    }
                });
    }

    public static void SwapAll(IGamerCharacterStats stats1, IGamerCharacterStats stats2, Action next)
    {
        // The checks are nested, so the swap is posted only when neither character is in combat;
        // the first one found in combat stops the chain.
        CheckForInCombat(stats1, () =>
        {
            CheckForInCombat(stats2, () =>
            {
                var parms = string.Format("{{\"char_id_1\":{0}, \"char_id_2\":{1}}}",
                                                            stats1.Id,
                                                            stats2.Id);

                BBRequest.Instance.Post<SupernovaResponseData<SyncResponse>>(
                        "/equipment/swapAll",
                            parms,
                            response =>
                            {
                                if (next != null)
                                {
                                    next();
                                }
                            });
            });
        });
    }

    public static void AutoEquipAll(IGamerCharacterStats stats, Const.Stats sortByStat, Action next)
    {
        CheckForInCombat(stats, () =>
        {
            // The sort stat is sent as its enum's integer value.
            var parms = string.Format("{{\"char_id\":{0}, \"sort_attribute\":{1}}}",
                                                            stats.Id,
                                                            (int)sortByStat);

            BBRequest.Instance.Post<SupernovaResponseData<SyncResponse>>(
                    "/equipment/autoEquipAll",
                        parms,
                        response =>
                        {
                            if (next != null)
                            {
                                next();
                            }
                        });
        });
    }

    /// <summary>
    /// Sells the equipment. Calls the passed action Next if the sell is successful.
    /// </summary>
    public static void Sell(EquipmentStats stats, Action next)
    {
        CheckForInCombat(stats, () =>
        {
            string parms;
            // The soul endpoint and key are the default. Only the Gear product type switches to
            // the gear endpoint, so any other type posts to the soul endpoint.
            string endpoint = "/soul/sell";
            parms = string.Format("{{\"soul_uuid\":{0}}}", stats.UUID);
            
            if(stats.ProductType == Const.ProductType.Gear)
            {
                endpoint = "/gear/sell";
                parms = string.Format("{{\"gear_uuid\":{0}}}", stats.UUID);
            }

            BBRequest.Instance.Post<SupernovaResponseData<SyncResponse>>(
                    endpoint,
                    parms,
                    response =>
                    {
                        // The sold amount in the message comes from the client-side
                        // stats.SellValue, not from the response.
                        var sellPopup = StandardPopupDataModel.Ok("Sold", stats.Name + " was sold for " + stats.SellValue + " gold.");
                        MVPStack.Instance.Push(new Popup(sellPopup, sellPopup.scene));

                        // next is invoked here without a null check, so callers must pass a
                        // non-null action.
                        next();
                    });
        });
    }

    /// <summary>
    /// Equipment sell popup. This should only be used from the EquipmentRosterScene
    /// </summary>
    public static void ConfirmSell(EquipmentStats stats, Action next)
    {
        var message = string.Format("Would you like to sell {0} for {1} gold?", stats.Name, stats.SellValue);

        // The confirm action goes through Sell, which still runs its own combat check before
        // posting.
        var popup = StandardPopupDataModel.NoYes("Are you sure?", message, () =>
        {
            Sell(stats, next);
        });

        MVPStack.Instance.Push(new Popup(popup, popup.scene));
    }
    
    /// <summary>
    /// Equipment equip popup.
    /// </summary>
    public static void ConfirmEquip(EquipmentStats oldStats, EquipmentStats newStats, int index, IGamerCharacterStats character, Action next)
    {

        // With no target character, no popup is shown and next is never called.
        if (character != null)
        {
            // The comparison popup's confirm action equips newStats into the given slot. Its
            // cancel action is an empty lambda.
            var popup = EquipmentPopupModel.EquipmentComparisonModel(oldStats, newStats,
            () =>
            {
                Equip(newStats, index, character.Id, next);
            },
            () => { }
            );

            MVPStack.Instance.Push(new Popup(popup, popup.scene));
        }
    }

    /// <summary>
    /// Equipment Unequip Popup. This should only be used from the Character to pop up the respective scene
    /// </summary>
    public static void ConfirmUnEquip(EquipmentStats stats, Action next)
    {
        var popup = EquipmentPopupModel.EquipmentUnequipModel(stats, () =>
        {
            Unequip(stats, next);
        });

        MVPStack.Instance.Push(new Popup(popup, popup.scene));
    }

    public static void ConfirmUnEquipAllCommanders(Action next)
    {
        // The OK button runs next directly and no request is made here, so any unequip must happen
        // inside next.
        var popup = StandardPopupDataModel.CancelOk(
            BBLocalization.Get("popup_title_confirm_unequip_all_commanders"),
            BBLocalization.Get("popup_content_confirm_unequip_all_commanders"),
            next
        );

        MVPStack.Instance.Push(new Popup(popup, popup.scene));
    }

    /// <summary>
    /// The older screens' equip, into the commander's first slot.
    /// </summary>
    public static void Equip(EquipmentStats stats, int characterId, Action next)
    {
        // The commander's first slot is index 0.
        Equip(stats, 0, characterId, next);
    }

    /// <summary>
    /// The older selection list's choice: equip it on the commander and go back, or sell it and
    /// reload the list.
    /// </summary>
    public static void SelectEquipment(int characterId, EquipmentStats stats, SelectionSceneController scene)
    {
        // Equipping pops the current scene when the server answers. Selling reloads the scene's
        // item list after a confirmed sale.
        SelectEquipment(stats, () => Equip(stats, characterId, BridaFen.SceneTransitionManager.SceneTransitionManager.PopScene), scene.ReloadItems);
    }

    public static void SelectEquipment(EquipmentStats stats, Action onEquip, Action onSell)
    {
        // The sell choice opens a second yes/no confirmation before anything is sold.
        var popup = EquipmentPopupModel.EquipmentSellEquipModel(stats, onEquip, () => { ConfirmSell(stats, onSell); });
        MVPStack.Instance.Push(new Popup(popup, popup.scene));
    }

    public static void SacrificeSoul(SoulStats soulStats, int characterId, Const.Stats awakenStat, Action<SacrificeSoulResponse> next)
    {
        CheckForInCombat(soulStats, () =>
        {
            string stat = string.Empty;
            // Maps the awaken stat to the short key the server expects. Any other stat value
            // leaves the key empty.
            switch (awakenStat)
            {
                case Const.Stats.Hp:
                    stat = "hp";
                    break;

                case Const.Stats.Attack:
                    stat = "atk";
                    break;

                case Const.Stats.Defense:
                    stat = "def";
                    break;

                case Const.Stats.Wisdom:
                    stat = "wis";
                    break;
            }

            // With a null soul or an empty key, nothing is posted and next is never called.
            if (soulStats != null && !string.IsNullOrEmpty(stat))
            {
                var parms = string.Format("{{\"stat\":\"{0}\", \"char_id\":{1}, \"soul_uuid\":{2}}}",
                                                                stat,
                                                                characterId,
                                                                soulStats.UUID);

                BBRequest.Instance.Post<SupernovaResponseData<SacrificeSoulResponse>>(
                        "/soul/sacrifice",
                            parms,
                            (response) =>
                            {
                                if (next != null)
                                {
                                    // Unlike the other actions, the callback receives the
                                    // response's Result.
                                    next(response.Result);
                                }
                            });
            }
        });
    }

    public static void CheckForInCombat(IGamerCharacterStats stats, Action next)
    {
        CheckForAnyInCombat(new [] {stats}, next);
    }

    public static void CheckForAnyInCombat(IGamerCharacterStats[] statss, Action next)
    {
        // The loop stops at the first character in combat. An empty array passes, and next runs.
        foreach (IGamerCharacterStats s in statss)
        {
            if (s.IsInCombat)
            {
                ShowCannotEditPopup();
                return;
            }
        }
        next();
    }

    public static void CheckForInCombat(EquipmentStats stats, Action next)
    {
        // An item is blocked only when it is in use and its wearer is in combat; items not in use
        // always pass.
        if(stats.IsInUse && CharacterStats.IsCharacterInCombat(stats.EquippedBy))
        {
            ShowCannotEditPopup();
            return;
        }
        next();
    }

    public static void ShowCannotEditPopup()
    {
        var popup = StandardPopupDataModel.Ok(
            BBLocalization.Get("popup_cannot_edit_equipment_title"),
            BBLocalization.Get("popup_cannot_edit_equipment_message"));
        MVPStack.Instance.Push(new Popup(popup, popup.scene));
    }

    /// <summary>
    /// Returns true when the edit is blocked, after showing the popup, so callers return early on
    /// true.
    /// </summary>
    public static bool ValidateIfInStageAndShowPopUp()
    {
        if (SuperNovaModelManager.Instance.Get<Gamer>().IsInStage)
        {
            EquipmentManager.ShowCannotEditPopup();
            return true;
        }

        return false;
    }
}
