/*
 * Sends guild create and edit requests for the guild edit screen and holds what that screen needs:
 * the mode flag, the guild being edited and the available icons. Each method percent-encodes the
 * free text with Uri.EscapeDataString, writes a JSON body by hand and posts it through BBRequest.
 * The response callback passes the returned Guild to cb on success, or the error code and reason
 * to err on failure; either callback may be null and is then skipped.
 */
using System;
using System.Collections.Generic;
using BridaFen.MVP;
using BridaFen.Supernova.Client;

public class GuildEditModel
{
    /// <summary>
    /// Blocks parameterless construction, so every instance comes from the public constructor.
    /// </summary>
    private GuildEditModel()
    {}

    /// <summary>
    /// guild may stay null in create mode; the edit screen reads Guild only when isCreate is false.
    /// </summary>
    public GuildEditModel(bool isCreate, List<ThriftMasterData.GuildIcon> guildIcons, Guild guild = null)
    {
        IsCreate = isCreate;
        Guild = guild;
        GuildIcons = guildIcons;
    }

    #region Public properties

    public Guild Guild { get; private set; }
    public bool IsCreate { get; private set; }
    public List<ThriftMasterData.GuildIcon> GuildIcons { get; private set; }

    #endregion

    #region Public Methods

    public void Create(string name, string desc, int iconId, bool locked, Action<Guild> cb, Action<int, string> err)
    {
        name = Uri.EscapeDataString(name);
        desc = Uri.EscapeDataString(desc);
        // The doubled braces emit literal JSON braces. bool.ToString() gives "True" or "False", so
        // ToLower makes JSON true or false.
        string data = string.Format("{{\"name\":\"{0}\", \"description\":\"{1}\", \"iconId\":{2}, \"locked\":{3}}}", name, desc, iconId, locked.ToString().ToLower());
        Singleton<BBRequest>.Instance.Post<SupernovaResponseData<GuildCreateResponse>>("/guild/create", data, (response) =>
        {
          if (response.Success)
          {
            if (cb != null)
            {
              cb(response.Result.Guild);
            }
          }
          else if (err != null)
          {
            err(response.ErrorCode, response.Reason);
          }
        });
    }

    /// <summary>
    /// Unlike Create, no name is sent, because editing cannot rename. The guild is identified by
    /// id, and the reply is read as a GuildCreateResponse as well.
    /// </summary>
    public void Edit(long id, string desc, int iconId, bool locked, Action<Guild> cb, Action<int, string> err)
    {
        desc = Uri.EscapeDataString(desc);
        string data = string.Format("{{\"id\":\"{0}\", \"description\":\"{1}\", \"iconId\":{2}, \"locked\":{3}}}", id, desc, iconId, locked.ToString().ToLower());
        Singleton<BBRequest>.Instance.Post<SupernovaResponseData<GuildCreateResponse>>("/guild/edit", data, (response) =>
        {
          if (response.Success)
          {
            if (cb != null)
            {
              cb(response.Result.Guild);
            }
          }
          else if (err != null)
          {
            err(response.ErrorCode, response.Reason);
          }
        });
    }

    #endregion

}
