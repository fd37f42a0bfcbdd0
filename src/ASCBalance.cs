/*
 * Fetches the player's wallet balance from the server, optionally behind a loading popup, stores
 * it in the shared model manager as an ASCBalance and passes it to the caller's callback. On a
 * failed request it shows a connection error popup only when a callback was given, and that
 * popup's retry calls SyncBalance again with the loading popup turned on.
 */
using System;
using BridaFen.Common;
using SELLEVAN;
using SELLEVAN.Bank;
using SELLEVAN.Bank.Datastore;
using Newtonsoft.Json;

public class ASCBalance
{
    public int Balance { get; set; }

    public static void SyncBalance(bool showLoading = false, Action<ASCBalance> onReceiveBalance = null) {
        Log.Info("Retrieving current balance");
        // id stays null when no loading popup is shown, so the response handler can tell whether
        // there is one to hide.
        object id = null;
        if (showLoading) {
            id = LoadingPopupManager.Show();
        }
        Wallet.GetCurrentBalance(delegate(Wallet wallet, SELLEVANError error) {
            // The popup is hidden before the error and success branches, so it closes in both
            // cases.
            if (id != null) {
                LoadingPopupManager.Hide(id);
            }
            if (error != null) {
                // Without a callback an error is dropped with no popup, and the stored balance
                // keeps its previous value.
                if (onReceiveBalance != null) {
                    var popupDataModel = StandardPopupDataModel.ConnectionError(() => { SyncBalance(true, onReceiveBalance); });
                    BridaFen.MVP.MVPStack.Instance.Push(new BridaFen.MVP.Popup(popupDataModel, popupDataModel.scene, true), BridaFen.MVP.StackBehaviour.None, null);
                }
            } else {
                var balance = wallet.balance;

                Log.Info("Setting balance to " + balance);

                var ascBalance = new ASCBalance()
                {
                    Balance = balance
                };
                // The model is stored before the callback runs, so code that reads the model
                // manager inside the callback already sees the new balance.
                SuperNovaModelManager.Instance.Set<ASCBalance>(ascBalance);

                if (onReceiveBalance != null) {
                    onReceiveBalance(ascBalance);
                }
            }
        });
    }
}
