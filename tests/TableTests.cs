/*
 * Tests for the data tables and the SDK event hub. They cover id lookup and duplicate handling on
 * table assets, the string parsing in ItemInfo and AudioInfo, and which registered handlers
 * receive each sent event.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;

public class TableTests
{
	/// <summary>
	/// Every item uses the same coordinate and sound strings, so the parsing asserts can rely on
	/// them.
	/// </summary>
	static ItemInfo Item(int p_id, int p_order, string p_idB = null)
	{
		return new ItemInfo { id = p_id, order = p_order, id_b = p_idB, coordinates = "1,2.5", sound = "a,b,c" };
	}

	[Fact]
	public void TableAssetAddsAndLooksUpById()
	{
		// Table assets are ScriptableObjects, so they are made with CreateInstance rather than
		// new.
		ItemTable p_table = (ItemTable)ScriptableObject.CreateInstance(typeof(ItemTable));
		p_table.Add(Item(7, 1));
		Assert.Equal("TableAssets/ItemTable", p_table.Path);
		Assert.Same(p_table.elements[0], p_table.GetById(7));
		Assert.True(p_table.HasKey(7));
		Assert.Null(p_table.GetById(8));
		// Adding a second item with id 7 is expected to throw ArgumentException.
		Assert.Throws<ArgumentException>(() => p_table.Add(Item(7, 2)));
	}

	[Fact]
	public void OnLoadedKeepsTheFirstOfADuplicateId()
	{
		MiscTable p_table = (MiscTable)ScriptableObject.CreateInstance(typeof(MiscTable));
		p_table.elements = new List<MiscInfo> { new MiscInfo { id = "a", parameterA = 1 }, new MiscInfo { id = "a", parameterA = 2 } };
		// OnLoaded builds the lookup from elements. For a duplicate id the first entry wins, so
		// parameterA reads 1.
		p_table.OnLoaded();
		Assert.Equal(1, p_table.GetById("a").parameterA);
	}

	[Fact]
	public void ItemInfoSplitsCoordinatesAndSounds()
	{
		// "1,2.5" gives two values and is padded with 0 up to three. The German culture must give
		// the same result, and four values must throw.
		Assert.Equal(new[] { 1f, 2.5f, 0f }, Item(1, 1).GetCoordinates());
		CultureInfo p_culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		Assert.Equal(new[] { 1f, 2.5f, 0f }, Item(1, 1).GetCoordinates());
		CultureInfo.CurrentCulture = p_culture;
		ItemInfo p_tooMany = Item(1, 1);
		p_tooMany.coordinates = "1,2,3,4";
		Assert.Throws<IndexOutOfRangeException>(() => p_tooMany.GetCoordinates());
		Assert.Equal(new[] { "a", "b", "c" }, Item(1, 1).GetSound());
	}

	[Fact]
	public void ItemTableFindsBySortAndListsShopItems()
	{
		ItemTable p_table = (ItemTable)ScriptableObject.CreateInstance(typeof(ItemTable));
		p_table.elements = new List<ItemInfo> { Item(4, 2), Item(5, 1, "store5"), Item(6, 3, "") };
		// GetItemBySort matches the order field, so order 2 gives item 4. An order that no item
		// has gives null.
		Assert.Equal(4, p_table.GetItemBySort(2).id);
		Assert.Null(p_table.GetItemBySort(9));
		// Only items with a non-empty id_b are listed, keyed as shop plus the item id. Item 5
		// gives shop5 → store5, while null and empty id_b are skipped.
		Assert.Equal(new Dictionary<string, string> { { "shop5", "store5" } }, p_table.GetShopItem());
	}

	[Fact]
	public void AudioInfoParsesItsTypeAndMaterialSounds()
	{
		// The type string is trimmed and matched without case. GetMaterialSound(1) parses
		// clipPath[1] to 8, and an index past the list or a type other than material gives 0.
		AudioInfo p_info = new AudioInfo { type = " material ", clipPath = new List<string> { "7", "8" } };
		Assert.Equal(SoundType.Material, p_info.soundType);
		Assert.Equal(8, p_info.GetMaterialSound(1));
		Assert.Equal(0, p_info.GetMaterialSound(2));
		p_info.type = "bgm";
		Assert.Equal(0, p_info.GetMaterialSound(0));
		p_info.type = "Voice";
		Assert.Throws<ArgumentException>(() => p_info.soundType);
	}

	/// <summary>
	/// The instance handler sits on a component so that destroying its object can be tested. The
	/// static list records calls to the static handler.
	/// </summary>
	class Listener : MonoBehaviour
	{
		public readonly List<object> m_got = new List<object>();
		public void OnEvent(object p_param) { m_got.Add(p_param); }
		public static readonly List<object> s_got = new List<object>();
		public static void OnStaticEvent(object p_param) { s_got.Add(p_param); }
	}

	[Fact]
	public void SdkEventsReachTheirHandlersAndDropDestroyedOnes()
	{
		GameObject p_object = new GameObject("Listener", typeof(Listener));
		Listener p_dead = p_object.GetComponent<Listener>();
		List<object> p_got = new List<object>();
		Action<object> p_kept = p => p_got.Add(p);
		SDKEventFramework.RegisterEvent("TestEvent", p_dead.OnEvent);
		SDKEventFramework.RegisterEvent("TestEvent", Listener.OnStaticEvent);
		SDKEventFramework.RegisterEvent("TestEvent", p_kept);
		// Event 1 reaches all three handlers. After Destroy, event 2 reaches only the static
		// handler and the lambda. After both are unregistered, event 3 reaches none.
		SDKEventFramework.SendEvent("TestEvent", 1);
		UnityEngine.Object.Destroy(p_object);
		SDKEventFramework.SendEvent("TestEvent", 2);
		SDKEventFramework.UnregisterEvent("TestEvent", p_kept);
		SDKEventFramework.UnregisterEvent("TestEvent", Listener.OnStaticEvent);
		SDKEventFramework.SendEvent("TestEvent", 3);
		Assert.Equal(new object[] { 1 }, p_dead.m_got);
		Assert.Equal(new object[] { 1, 2 }, p_got);
		Assert.Equal(new object[] { 1, 2 }, Listener.s_got);
	}
}
