using Newtonsoft.Json;

using BridaFen.MVP;
using BridaFen.Common;
using BridaFen.Supernova.Client;

using ThriftMasterData;

/// <summary>
/// This is a helper wrapper for building BadgeUnseen JSON
/// </summary>
public class BadgeRemoveRequest
{
    /// <summary>Initializes a new instance of the <see cref="BadgeRemoveRequest"/> class.</summary>
    public BadgeRemoveRequest(int badgeID)
    {
        // The server takes a list of ids, so a single badge is sent as a one-element array.
        this.Ids = new int[] { badgeID };
    }

    #region Json Properties

    /// <summary>Gets the badge ids.</summary>
    [JsonProperty("ids")]
    public int[] Ids { get; private set; }

    #endregion
}
