/*
 * Takes the reply to a user data request and turns it into the configuration passed to the support
 * SDK's screens. On success it parses the JSON, records spender status, install date and
 * last-login date in configMap, and collects tags; on failure it logs the message. Both paths end
 * in processSupport, which wraps configMap with the contact-us options and hands the result to the
 * callback given at construction.
 */
using System;
using System.Collections.Generic;
using HSMiniJSON;
using SELLEVAN.Internal.Web;
using System.Linq;
using SELLEVAN;
using UnityEngine;

public class HelpShiftCallbackHandler : SDKWebCallbackHandler
{
    private Action<Dictionary<string, object>> callback;
    /// <summary>
    /// Gathers custom metadata while the reply is handled, and ends up nested under
    /// "hs-custom-metadata" in the final map.
    /// </summary>
    private Dictionary<String, object> configMap = new Dictionary<String, object>();

    public HelpShiftCallbackHandler(Action<Dictionary<string, object>> callback)
    {
        this.callback = callback;
    }
               


    private void processSupport()
    {
        Dictionary<string, object> supportConfigMap = new Dictionary<string, object>();
        supportConfigMap.Add("gotoConversationAfterContactUs", "yes");
        supportConfigMap.Add("enableContactUs", "yes");

        // The device time is added last, after the fields taken from the reply.
        configMap.Add("Device Timestamp", DateTime.UtcNow.ToLongTimeString());            
    
        supportConfigMap.Add("hs-custom-metadata", configMap);
        callback(supportConfigMap);
    }

    #region SDKWebAPICallback implementation

    public void onSuccess(string message)
    {
        try {
            Debug.Log (message);
            // Any exception in this block, such as a reply that is not an object or a field of
            // another type, is caught below; processSupport is then not reached, so the callback
            // is not invoked.
            Dictionary<string, object> evictions = (Dictionary<string, object>)Json.Deserialize (message);
            
            String[] tags = null;
            // Existing tags are carried over, so new tags are appended rather than replacing them.
            if (configMap.ContainsKey("hs-tags")) {
                var configTags = configMap["hs-tags"];
                if(configTags != null) {
                    tags = (String[]) configTags;
                }
            }
            
            List<String> tagsList = tags == null ? new List<String>() : tags.ToList();
            
            if (evictions != null) {
    
                // A missing "paid" key counts as not paying, and Spender is then "false".
                bool isPayingUser = evictions.ContainsKey ("paid") && (bool)evictions ["paid"];
                if (isPayingUser) {
                    configMap.Add ("Spender", "yes");
                    tagsList.Add ("Paid");
                } else {
                    configMap.Add ("Spender", "false");
                }
                
                // The tier value itself becomes a tag.
                if (evictions.ContainsKey("tier")) {
                    String tier = (String)evictions["tier"];
                    tagsList.Add(tier);
                }
                
                if(evictions.ContainsKey("createdAt")) {
                    String createdAt = (String)evictions["createdAt"];
                    configMap.Add("Install Date", createdAt);
                }
                
    
                if(evictions.ContainsKey("updatedAt")) {
                    String updatedAt = (String) evictions["updatedAt"];
                    configMap.Add("Last Login", updatedAt);
                }
    
            }
           
            // Stored as a string array, the same type that is read back at the top of this method.
            configMap.Add("hs-tags", tagsList.ToArray());

            processSupport ();
    }

        catch (Exception e)
        {
            Debug.LogException(e);
            Debug.Log(e.StackTrace);

        }
    }
    

    public void onFailure(string message)
    {
        // A failed request still opens the support screen, only without the user data.
        Debug.LogWarning(message);
        processSupport();
    }

    #endregion
}
