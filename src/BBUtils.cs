using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using ICSharpCode.SharpZipLib.GZip;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Small helpers shared by the game's scenes and models.
/// </summary>
public static partial class BBUtils
{
	/// <summary>
	/// The value of the public property or field with this name on obj, e.g. "HpRaceReq" on a
	/// CharacterAwakening row. A name that is neither throws MissingMemberException.
	/// </summary>
	public static T GetFieldValue<T>(object obj, string name)
	{
		PropertyInfo property = obj.GetType().GetProperty(name);
		if (property != null)
		{
			return (T)property.GetValue(obj, null);
		}
		FieldInfo field = obj.GetType().GetField(name);
		if (field != null)
		{
			return (T)field.GetValue(obj);
		}
		throw new System.MissingMemberException(obj.GetType().Name, name);
	}

	/// <summary>
	/// Turns the uGUI raycasters under root on or off, so its screen takes or ignores touches.
	/// </summary>
	public static void SetRaycastEnabled(GameObject root, bool enabled)
	{
		foreach (GraphicRaycaster raycaster in root.GetComponentsInChildren<GraphicRaycaster>(true))
		{
			raycaster.enabled = enabled;
		}
	}

	public static void SetImageAlpha(Image image, float alpha)
	{
		Color color = image.color;
		color.a = alpha;
		image.color = color;
	}

	/// <summary>
	/// Melee beats Cavalry, Cavalry beats Range and Range beats Melee; any other pair is even.
	/// </summary>
	public static Const.AffinityAdvantage GetAffinityAdvantage(Const.Affinity attacker, Const.Affinity defender)
	{
		if (Beats(attacker, defender))
		{
			return Const.AffinityAdvantage.Strong;
		}
		if (Beats(defender, attacker))
		{
			return Const.AffinityAdvantage.Weak;
		}
		return Const.AffinityAdvantage.Normal;
	}

	private static bool Beats(Const.Affinity a, Const.Affinity b)
	{
		return (a == Const.Affinity.Melee && b == Const.Affinity.Cavalry)
			|| (a == Const.Affinity.Cavalry && b == Const.Affinity.Range)
			|| (a == Const.Affinity.Range && b == Const.Affinity.Melee);
	}

	public static void DestroyAllChildren(GameObject parent)
	{
		foreach (Transform child in parent.transform)
		{
			GameObject.Destroy(child.gameObject);
		}
	}

	/// <summary>
	/// The current UTC time as ISO 8601 with milliseconds, e.g. "2015-06-01T12:00:00.000Z".
	/// </summary>
	public static string BuildCurrentUtcTimeString()
	{
		return DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'", System.Globalization.CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Puts everything under root on root's own layer.
	/// </summary>
	public static void ChangeChildrenLayer(GameObject root)
	{
		ChangeLayerRecursive(root, root.layer);
	}

	public static void ChangeLayerRecursive(GameObject root, int layer)
	{
		root.layer = layer;
		foreach (Transform child in root.transform)
		{
			ChangeLayerRecursive(child.gameObject, layer);
		}
	}

	/// <summary>
	/// Rich text in the color, e.g. "&lt;color=#00C4FFFF&gt;60&lt;/color&gt;".
	/// </summary>
	public static string GetColoredText(string text, Color color)
	{
		return string.Format("<color=#{0:X2}{1:X2}{2:X2}{3:X2}>{4}</color>",
			ToByte(color.r), ToByte(color.g), ToByte(color.b), ToByte(color.a), text);
	}

	private static int ToByte(float value)
	{
		return (int)Math.Round(Mathf.Clamp01(value) * 255f);
	}

	/// <summary>
	/// The nearest T on go or one of its parents, or null.
	/// </summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T component = t.GetComponent<T>();
			if (component != null)
			{
				return component;
			}
		}
		return null;
	}

	/// <summary>
	/// The UTF-8 text of gzip-compressed bytes.
	/// </summary>
	public static string UnZipStr(byte[] input)
	{
		using (var gzip = new GZipInputStream(new MemoryStream(input)))
		using (var reader = new StreamReader(gzip, Encoding.UTF8))
		{
			return reader.ReadToEnd();
		}
	}

	public static void ShuffleList<T>(List<T> list)
	{
		for (int i = list.Count - 1; i > 0; i--)
		{
			int j = UnityEngine.Random.Range(0, i + 1);
			T swap = list[i];
			list[i] = list[j];
			list[j] = swap;
		}
	}

	/// <summary>
	/// 999 stays "999", 1500 is "1.5K", 2000000 is "2M".
	/// </summary>
	public static string KiloFormat(this int num)
	{
		if (num >= 1000000)
		{
			return (num / 1000000d).ToString("0.#", System.Globalization.CultureInfo.InvariantCulture) + "M";
		}
		if (num >= 1000)
		{
			return (num / 1000d).ToString("0.#", System.Globalization.CultureInfo.InvariantCulture) + "K";
		}
		return num.ToString();
	}

	/// <summary>
	/// The text left-padded with zeros to length, e.g. ("7", 2) gives "07".
	/// </summary>
	public static string FormatZeroString(string text, int length)
	{
		return text.PadLeft(length, '0');
	}

	/// <summary>
	/// The lower-case hex MD5 of the UTF-8 text.
	/// </summary>
	public static string CalculateMD5Hash(string input)
	{
		using (MD5 md5 = MD5.Create())
		{
			byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(input));
			var sb = new StringBuilder();
			foreach (byte b in hash)
			{
				sb.Append(b.ToString("x2"));
			}
			return sb.ToString();
		}
	}
}
