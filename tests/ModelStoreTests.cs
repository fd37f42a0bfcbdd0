/*
 * Checks that the model store keeps one model per type, found by type or by type name, and that a
 * JSON null in a model update resets a property while the other fields still apply.
 */
using System;
using BridaFen.Common;
using BridaFen.Supernova.Client;
using Newtonsoft.Json.Linq;
using Xunit;

public class ModelStoreTests
{
	[Fact]
	public void StoreKeepsOneModelPerTypeAndFindsItByName()
	{
		var store = new BB2SupernovaModelHandler();
		store.Set(new Uri("http://a/"));
		store.Set(new Uri("http://b/"));
		// The second Set replaces the first, so only b remains.
		Assert.Equal("http://b/", store.Get<Uri>().ToString());

		Type type;
		Assert.Equal("http://b/", store.Get("Uri", out type).ToString());
		Assert.Equal(typeof(Uri), type);
		Assert.Throws<ArgumentNullException>(() => store.Set<Uri>(null));
	}

	[Fact]
	public void AJsonNullInAModelUpdateClearsItsPropertyAndTheRestStillApplies()
	{
		var equipment = new Gamer.Equipment { Id = 3, EquippedBy = 12 };
		UpdateHandler.UpdateModel(equipment, JObject.Parse("{\"equippedBy\":null,\"obtainedAt\":5}"));
		// EquippedBy was 12; the JSON null sets it back to its default, 0.
		Assert.Equal(0, equipment.EquippedBy);
		Assert.Equal(5, equipment.ObtainedAt);
	}
}
