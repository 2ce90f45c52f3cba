/*
 * Checks the game's data against what the code uses: text keys scraped from the source files, the
 * 32 achievement definitions, and the shop catalogues with their purchase products.
 */
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Xunit;

public class DataTests : TestWorld
{
	/// <summary>
	/// CallerFilePath gives this test file's path when it is compiled, so src is found beside the
	/// tests folder whatever the working directory is.
	/// </summary>
	static string SourceFolder([CallerFilePath] string test = "") { return Path.Combine(Path.GetDirectoryName(test), "..", "src"); }

	[Fact]
	public void EveryTextTheCodeAsksForIsInTheLanguageFile()
	{
		// Captures the literal first argument of each getText("...") call. Calls whose argument is
		// not a string literal are not seen.
		var keys = Directory.GetFiles(SourceFolder(), "*.cs")
			.SelectMany(file => Regex.Matches(File.ReadAllText(file), "getText *\\( *\"([^\"]+)\"").Select(m => m.Groups[1].Value))
			.Distinct().ToArray();
		// Guards against a scan that finds nothing, which would let the empty check pass with no
		// keys at all.
		Assert.True(keys.Length > 50);
		// A key missing from the language file is taken to give "".
		Assert.Empty(keys.Where(key => GameLanguage.getText(key) == ""));
		Assert.Equal("Axe", WeaponPref.weapons[6].name);
		Assert.DoesNotContain(ShopArmorList.armors, armor => armor.name == "" || armor.SkillDescription == "");
	}

	[Fact]
	public void All32AchievementsLoadWithTheirFieldsAndDescriptions()
	{
		var all = ArchievementList.instance.archievements;
		Assert.Equal(32, all.Length);
		Assert.Equal(32, all.Select(a => a.script.prefKey).Distinct().Count());
		foreach (var a in all)
		{
			// chestID must index ShopChestList.chests, and scriptName labels any failing entry.
			Assert.True(a.script.maximumValue > 0 && a.script.chestID < ShopChestList.chests.Length, a.scriptName);
			Assert.NotEqual("", a.script.description());
			// Kinds 0..5 are named after the count they ask for.
			if (a.type <= 5) Assert.EndsWith(a.script.maximumValue.ToString(), a.scriptName);
		}
		Assert.Equal("Kill 30 enemies with the " + WeaponPref.weapons[ArchievementList.instance.AchievementWeaponKillEnemy()].name, all[15].script.description());
		Assert.Equal("Finish in place 3 in an online match", all[20].script.description());
		// Ranks are zero-based. Index 20 has rank 2, and its description reads place 3.
		Assert.Equal(new[] { 0, 1, 2, 3, 4 }, all.Skip(18).Take(5).Select(a => ((OnlineTopAchievement)a.script).rank));
	}

	[Fact]
	public void TheShopCataloguesHoldWhatTheCodeIndexes()
	{
		var coins = ShopCoinPref.coinsInformation;
		// Both featured indices must fall inside the coin items.
		Assert.True(coins.BestPriceIndex < coins.items.Length && coins.MostPopularIndex < coins.items.Length);
		Assert.DoesNotContain(coins.items, item => item.IAPProduct == null || item.price == "");
		foreach (var package in ShopItemPackagesPref.packages)
		{
			Assert.True(package.script.isAvailableToBuy(), package.resourceName);
			Assert.NotNull(package.IAPProduct);
		}
		Assert.NotNull(IAPProductList.GetProductByName("arrowmaster.diamondrevive"));
	}
}
