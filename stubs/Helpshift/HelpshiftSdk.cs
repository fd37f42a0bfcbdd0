// Stand-in for the Helpshift Unity SDK: Helpshift.HelpshiftSdk (support chat and FAQs) and HelpshiftConfig
// (the install keys). There is no Helpshift service on this machine: the calls do nothing,
// the conversation and FAQ screens do not open, and there are no notifications.
using System.Collections.Generic;

namespace Helpshift
{
	public class HelpshiftSdk
	{
		static HelpshiftSdk instance;

		public static HelpshiftSdk getInstance()
		{
			if (instance == null)
			{
				instance = new HelpshiftSdk();
			}
			return instance;
		}

		public void install(string apiKey, string domainName, string appId, Dictionary<string, object> configMap)
		{
		}

		public void setUserIdentifier(string identifier)
		{
		}

		public void setNameAndEmail(string userName, string email)
		{
		}

		public void showConversation(Dictionary<string, object> configMap)
		{
		}

		public void showFAQs(Dictionary<string, object> configMap)
		{
		}

		public void leaveBreadCrumb(string breadCrumb)
		{
		}

		/// <summary>Unread support replies (none here).</summary>
		public int getNotificationCount(bool isAsync)
		{
			return 0;
		}
	}
}

/// <summary>The Helpshift keys of the app (none are set on this machine).</summary>
public class HelpshiftConfig
{
	static HelpshiftConfig instance;

	public static HelpshiftConfig Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new HelpshiftConfig();
			}
			return instance;
		}
	}

	public string ApiKey { get; set; } = string.Empty;

	public string DomainName { get; set; } = string.Empty;

	public string AndroidAppId { get; set; } = string.Empty;
}
