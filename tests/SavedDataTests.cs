/*
 * Exercises the saved-data helpers without launching the scene. The high level is stored encrypted
 * in HighLevel.xml in the data folder. Settings round-trip through their properties, and
 * Config.xml restores sound. The shop file keeps each item's activation and the no-ads flag, with
 * a backup and a temporary copy to load from.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using TallaFen.Tools.Shop;
using Xunit;

public class SavedDataTests : GameTest
{
    /// <summary>
    /// The item reports itself inactive and ignores activation, so the saved file must record each
    /// item's own state.
    /// </summary>
    private class LockedItem : TridShopItem
    {
        protected override bool OnGetIsActivated()
        {
            return false;
        }

        protected override void OnSetIsActivated(bool pIsActivated)
        {
        }
    }

    private void WriteHighLevel(string attribute)
    {
        // Overwrites the level attribute directly, in place of the value the helper stored.
        File.WriteAllText(Path.Combine(mDataPath, "HighLevel.xml"), "<Data level=\"" + attribute + "\" />");
    }

    [Fact]
    public void HighLevelIsStoredEncryptedAndReadBack()
    {
        Assert.Equal(1, ConfigHelper.HighLevel);
        ConfigHelper.HighLevel = 7;
        XmlDocument doc = new XmlDocument();
        doc.Load(Path.Combine(mDataPath, "HighLevel.xml"));
        // The stored attribute is not the plain number, yet reading gives 7 back.
        Assert.NotEqual("7", doc.DocumentElement.GetAttribute("level"));
        Assert.Equal(7, ConfigHelper.HighLevel);
        // A properly encrypted value that is not a number makes the read fall back to the default
        // 1.
        WriteHighLevel(Cryptography.DES.DESEncrypt("seven"));
        Assert.Equal(1, ConfigHelper.HighLevel);
    }

    [Fact]
    public void SettingsRoundTrip()
    {
        Assert.True(ConfigHelper.AudioIsON);
        Assert.Equal(0, ConfigHelper.RoundCount);
        Assert.False(ConfigHelper.HaveHelp);
        ConfigHelper.AudioIsON = false;
        ConfigHelper.RoundCount = 12;
        ConfigHelper.HaveHelp = true;
        Assert.False(ConfigHelper.AudioIsON);
        Assert.Equal(12, ConfigHelper.RoundCount);
        Assert.True(ConfigHelper.HaveHelp);
    }

    [Fact]
    public void SaveConfigThenLoadConfigRestoresSound()
    {
        Launch();
        AudioMgr.Inst.IsAudioOn = false;
        ConfigHelper.SaveConfig();
        AudioMgr.Inst.IsAudioOn = true;
        ConfigHelper.LoadConfig();
        Assert.False(AudioMgr.Inst.IsAudioOn);
        // The config file sits in a Data subfolder of the data path.
        Assert.True(File.Exists(Path.Combine(mDataPath, "Data", "Config.xml")));
    }

    [Fact]
    public void ShopConfigKeepsItemsAndAdsWithBackupAndTempFile()
    {
        Assert.Empty(ShopConfigHelper.LoadConfig());
        IShopItem[] items = { new DefaultTridShopItem { Name = "Default" }, new LockedItem { Name = "Locked" } };
        Shop.Inst.IsNoAds = true;
        ShopConfigHelper.SaveConfig(items);
        Shop.Inst.IsNoAds = false;
        Dictionary<string, bool> loaded = ShopConfigHelper.LoadConfig();
        Assert.True(loaded["Default"]);
        Assert.False(loaded["Locked"]);
        Assert.True(Shop.Inst.IsNoAds);

        // The second save keeps the first Shop.xml content as LastShop.xml.
        string shopFile = Path.Combine(mDataPath, "Resources", "Data", "Shop.xml");
        string first = File.ReadAllText(shopFile);
        ShopConfigHelper.SaveConfig(items);
        Assert.Equal(first, File.ReadAllText(Path.Combine(mDataPath, "Resources", "Data", "LastShop.xml")));

        // With Shop.xml gone and only TempShop.xml left, loading still finds both items and
        // restores the no-ads flag.
        File.Move(shopFile, Path.Combine(mDataPath, "Resources", "Data", "TempShop.xml"));
        Shop.Inst.IsNoAds = false;
        Assert.Equal(2, ShopConfigHelper.LoadConfig().Count);
        Assert.True(Shop.Inst.IsNoAds);
    }
}
