/*
 * Checks that the handler keeps one model per type, the later Set replacing the earlier, finds it
 * by type name along with that type, and refuses a null model.
 */
using System;
using BridaFen.Common;
using Xunit;

public class ModelStoreTests
{
	[Fact]
	public void StoreKeepsOneModelPerTypeAndFindsItByName()
	{
		var store = new BB2SupernovaModelHandler();
		store.Set(new Uri("http://a/"));
		store.Set(new Uri("http://b/"));
		Assert.Equal("http://b/", store.Get<Uri>().ToString());

		Type type;
		Assert.Equal("http://b/", store.Get("Uri", out type).ToString());
		Assert.Equal(typeof(Uri), type);
		Assert.Throws<ArgumentNullException>(() => store.Set<Uri>(null));
	}
}
