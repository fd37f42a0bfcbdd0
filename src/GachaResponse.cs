/*
 * Carries the groups of gachas on offer and the results of a draw. Because it derives from
 * GachaRefreshResponse, deserializing it also stores any global limit info. Callers flatten the
 * groups with GetAvailableGachas and gather the extra rewards of main or extra results, each
 * stamped with its parent result's featured state.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public class GachaResponse : GachaRefreshResponse
{
	[JsonProperty("availableGachas")]
	public Dictionary<string, Gacha[]> AvailableGachas { get; set; }
	
	[JsonProperty("gachaResult")]
	public GachaResult[] GachaResults { get; set; }

	[JsonProperty("gachaExtraResult")]
	public GachaResult[] GachaExtraResults { get; set; }

	/// <summary>
	/// Concatenates the groups in dictionary enumeration order, skipping null groups; with nothing
	/// sent it returns an empty list.
	/// </summary>
	public List<Gacha> GetAvailableGachas()
	{
		List<Gacha> gachas = new List<Gacha>();
		if(AvailableGachas != null)
		{
			foreach(Gacha[] availableGachaList in AvailableGachas.Values)
			{
				if(availableGachaList != null)
				{
					gachas.AddRange(availableGachaList);
				}
			}
		}
		return gachas;
	}

	public ExtraResult[] GetMainExtraResults()
	{
		return GetExtraResults (GachaResults);
	}

	public ExtraResult[] GetGachaExtraResults()
	{
		return GetExtraResults (GachaExtraResults);
	}

	/// <summary>
	/// Copies each result's featured flag and text onto its ExtraResult objects in place before
	/// collecting them, so those objects keep the stamped values afterwards; a null source yields
	/// an empty array.
	/// </summary>
	private ExtraResult[] GetExtraResults(GachaResult[] sourceList)
	{
		List<ExtraResult> results = new List<ExtraResult>();
		if (sourceList != null) {
			foreach (GachaResult gachaResult in sourceList) {
				foreach(ExtraResult extra in gachaResult.ExtraResults)
				{
					extra.isFeatured = gachaResult.IsFeatured;
					extra.featuredText = gachaResult.FeaturedText;
				}
				results.AddRange(gachaResult.ExtraResults);
			}
		}
		return results.ToArray();
	}

	public class GachaResult {			
		
		[JsonProperty("productType")]
		public int ProductType { get; set; }
		
		[JsonProperty("productId")]
		public int ProductId { get; set; }
		
		[JsonProperty("quantity")]
		public int Quantity { get; set; }
		
		[JsonProperty("isFeatured")]
		public bool IsFeatured { get; set; }
		
		[JsonProperty("featuredText")]
		public string FeaturedText { get; set; }

		[JsonProperty("extraResults")]
		public ExtraResult[] ExtraResults { get; set; }
	}
}
