/*
 * Keeps an ordered array of dialog cutins and a cursor into it, and tells one registered
 * subscriber which cutin is current each time Proceed, SkipToChoiceOrEnd or a choice response
 * moves the cursor. Once the cursor passes the last cutin, CurrentCutin is null, and the
 * subscriber receives that null as the signal that the sequence is over. A choice is posted to the
 * server. Cutin events in the reply append more cutins to the array, and other events are put at
 * the front of the shared event queue. Whether a cutin was seen is kept in PlayerPrefs under a key
 * per cutin id.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ThriftMasterData;
using BridaFen.MVP;
using BridaFen.Common;
using System.Runtime.CompilerServices;
using BridaFen.Supernova.Client;


public class DialogCutinPopupDataModel : PopupModel
{
    /// <summary>
    /// The cutin's CutinId is appended to this prefix, so each cutin has its own played flag.
    /// </summary>
    const string CutinPlayedKey = "dialog_cutin_played_";
    /// <summary>
    /// Stage events whose Type equals this value carry a cutin id to append and are kept out of the
    /// event queue.
    /// </summary>
    const int CutinEventType = 17;
    LinkedList<StageEvent> eventQueue;
    Gamer gamer;
    /// <summary>
    /// Cursor into Cutins. Any value outside 0 to Length-1 makes CurrentCutin null.
    /// </summary>
    int currentIndex = 0;
    Action endCallback;

    /// <summary>
    /// Holds a single subscriber, because RegisterOnProceedSubscriber assigns rather than adds.
    /// </summary>
    private event Action<Cutin> onProceed;

    public DialogCutinPopupDataModel(Cutin[] cutins, LinkedList<StageEvent> eventQueue, Action endCallback)
    {
        scene = SceneName.DialogCutinPopupScene;

        this.Cutins = cutins;
        this.eventQueue = eventQueue;

        gamer = SuperNovaModelManager.Instance.Get<Gamer>();

        this.endCallback = endCallback;
    }

    public Cutin[] Cutins { get; private set; }

    public Cutin CurrentCutin
    {
        get {
            if (Cutins != null && currentIndex >= 0 && currentIndex < Cutins.Length) {
                return Cutins[currentIndex];
            }
            return null;
        }
    }

    public Character CurrentCutinCharacter
    {
        get {
            if (CurrentCutin != null) {
                int charId = CurrentCutin.CharId;
                if (charId > 0) {
                    // A CharId of 0 or below means the cutin has no character, so null is returned
                    // without a lookup.
                    return SuperNovaModelManager.Instance.Get<MasterData>().Character.TryGetValue(charId);
                }
            }
            return null;
        }
    }

    public string CurrentCutinDialog
    {
        get {
            if (CurrentCutin != null && CurrentCutin.Text != null) {
                // Every ":nickname" token in the text is replaced with the Gamer's Nickname.
                return CurrentCutin.Text.Replace(":nickname", gamer.Nickname);
            }
            return string.Empty;
        }
    }

    public void RegisterOnProceedSubscriber(Action<Cutin> onProceed)
    {
        this.onProceed = onProceed;
    }

    public void Proceed()
    {
        currentIndex++;
        ShowCurrentCutin();
    }

    public void SkipToChoiceOrEnd()
    {
        // The scan starts at the current cutin, so if that cutin already has choices the cursor
        // stays put. With NumChoices [0,0,2,0] and cursor 0, the cursor lands on 2. With no
        // choices ahead it becomes Length, and the subscriber gets null.
        int startingIndex = Math.Max(currentIndex, 0);
        bool choiceMomentFound = false;

        for (int i = startingIndex; i < Cutins.Length; i++) {
            if (Cutins[i].NumChoices > 0) {
                choiceMomentFound = true;
                currentIndex = i;
                break;
            }
        }

        if (!choiceMomentFound) {
            currentIndex = Cutins.Length;
        }

        ShowCurrentCutin();
    }

    public void MakeDialogChoice(int choice, Action callback)
    {
        if (CurrentCutin != null) {
            // The doubled braces are format escapes, so the body is a JSON object holding the
            // cutin Id and the choice number.
            string param = string.Format("{{\"id\" : {0}, \"choice\" : {1}}}", CurrentCutin.Id, choice);
            BBRequest.Instance.Post<SupernovaResponseData<StageEventResponse>>("/cutin/makeChoice", param,
                (response) => {
                    LinkedListNode<StageEvent> lastAdded = null;
                    foreach (StageEvent e in response.Result.StageEvents) {
                        if (e.Type == CutinEventType) {
                            StageEvent.CutinEvent cutinEvent = e.GetContents<StageEvent.CutinEvent>();
                            int cutinId = cutinEvent.CutinId;
                            AddAddinitionCutins(cutinId);
                        }
                        else if (eventQueue != null) {
                            // The first queued event goes to the head and each later one goes
                            // after the previous, so they keep reply order ahead of what was
                            // queued. For example, queue [X] and reply [A, cutin, B] give [A, B,
                            // X].
                            lastAdded = lastAdded == null ? eventQueue.AddFirst(e) : eventQueue.AddAfter(lastAdded, e);
                        }
                    }

                    // The callback runs before Proceed, so the view can hide the choices before
                    // the next cutin is pushed.
                    if (callback != null) {
                        callback();
                    }

                    Proceed();
                });
        }
    }

    public bool CurrentCutinPlayed()
    {
        if (CurrentCutin != null) {
            // A key that was never set reads as 0, so an unseen cutin counts as not played.
            return PlayerPrefs.GetInt(CutinPlayedKey + CurrentCutin.CutinId.ToString()) == 1;
        }
        return false;
    }

    public void SetCurrentCutinPlayed(bool played)
    {
        if (CurrentCutin != null) {
            PlayerPrefs.SetInt(CutinPlayedKey + CurrentCutin.CutinId.ToString(), played ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    public void OnPopupClose()
    {
        if (endCallback != null) {
            endCallback();
        }
    }

    void ShowCurrentCutin()
    {
        if (onProceed != null) {
            onProceed(CurrentCutin);
        }
    }

    void AddAddinitionCutins(int cutinId)
    {
        Cutin[] cutins = DialogCutinManager.GetCutins(cutinId);
        // The new cutins are appended only when the array already has entries. An empty array
        // stays empty.
        if (Cutins.Length > 0) {
            List<Cutin> cutinList = new List<Cutin>(Cutins);
            cutinList.AddRange(cutins);
            Cutins = cutinList.ToArray();
        }
    }
}
