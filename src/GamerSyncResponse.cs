using BridaFen.Supernova.Client;

/// <summary>
/// <see cref="JsonPatchUpdatable">JsonPatchUpdatable response</see> with the additional behavior of automatically updating the <see cref="Gamer">Gamer</see> when receiving a response.
/// </summary>
public class GamerSyncResponse : JsonPatchUpdatable
{
    /// <summary>
    /// Syncs all loaded models as soon as the property is set.
    /// </summary>
    public GamerSync GamerSync
    {
        // The getter returns the shared model, not the value last received.
        get { return ModelManager.Instance.Get<GamerSync>(); }
        // Setting merges the received value into the shared GamerSync model, so deserializing a
        // response updates global state as a side effect.
        set { ModelManager.Instance.Get<GamerSync>().Sync(value); }
    }
}
