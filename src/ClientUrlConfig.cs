using Newtonsoft.Json;
using System.Collections.Generic;

public class ClientUrlConfig
{
	public ClientUrlConfig()
	{
	}
	
	[JsonProperty("ios")]
	public Dictionary<string, string> Ios { get; set; }

	[JsonProperty("android")]
	public Dictionary<string, string> Android { get; set; }

	public string GetClientURL()
	{
		Dictionary<string, string> target = null;

#if BBDEBUG || UNITY_EDITOR
		target = Android;
#elif UNITY_ANDROID
		target = Android;
#elif UNITY_IOS
		target = Ios;
#endif

		if (target == null)
		{
			return null;
		}
		else
		{
			if (!target.ContainsKey(AppConfig.clientVersion))
			{
				return null;
			}
			
			return target[AppConfig.clientVersion] as string;
		}
	}
}
