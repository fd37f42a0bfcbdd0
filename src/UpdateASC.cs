/*
 * Keeps a UILabel showing the ASCBalance model's Balance, refreshing it at start and whenever
 * ModelManager's OnChange coroutine calls back.
 */
using UnityEngine;
using System;
using System.Diagnostics;

using Model = BridaFen.Supernova.Client;

[RequireComponent(typeof(UILabel))]
public class UpdateASC : MonoBehaviour {
    void Start() {
        // The label starts empty and keeps its last value whenever the model is missing.
        Balance = String.Empty;
        StartCoroutine(Model.ModelManager.Instance.OnChange<ASCBalance>(0.1f, balance => UpdateBalance()));
        UpdateBalance();
    }

    public void UpdateBalance() {
        Trace.TraceInformation("Updating ASC balance");
        ASCBalance balance = Model.ModelManager.Instance.Get<ASCBalance>();

        if (balance != null) {
            Balance = balance.Balance.ToString();
        } else {
            Trace.TraceWarning("Balance is null");
        }
    }

    string Balance {
        set { GetComponent<UILabel>().text = value; }
    }
}
