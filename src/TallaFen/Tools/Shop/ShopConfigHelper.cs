/*
 * Saves and restores shop state as XML under the persistent data folder: the selected item,
 * whether ad removal is owned, and each item's activated flag. Every flag is stored as the DES
 * ciphertext of a random integer whose parity carries the value, even for true and odd for false,
 * so the file holds no readable true or false. SaveConfig first lets BackupsShopConfig copy the
 * old main file to LastShop.xml and delete it, then writes a temp file and moves it over the main
 * file. LoadConfig reads the main file, or the temp file if the main one is missing.
 */
using System;
using System.IO;
using System.Xml;
using UnityEngine;

namespace TallaFen.Tools.Shop
{
    /// <summary>
    /// 商店配置文件读写类
    /// </summary>
    public class ShopConfigHelper : MonoBehaviour
    {
        /// <summary>
        /// 用以保存文件的根结点名
        /// </summary>
        private const string NODE_ROOT = "Items";
        /// <summary>
        /// 用以存储当前被选中商品name值
        /// </summary>
        private const string TAG_SELECTED_ITEM_NAME = "SelectedItem";
        
        /// <summary>
        /// 用以存储广告是否购买
        /// </summary>
        private const string TAG_ADS = "ADS";

        /// <summary>
        /// 用以保存商品的结点名
        /// </summary>
        private const string NODE_ITEM = "Item";

        /// <summary>
        /// Attribute names on each Item element; Price holds the encrypted activated flag, not a
        /// price.
        /// </summary>
        private const string TAG_ITEM_NAME = "Name";

        private const string TAG_ITEM_PRICE = "Price";

        /// <summary>
        /// 当前配置文件所在的目录
        /// </summary>
        private const string CONFIG_DIRECTORY = "Resources/Data";

        /// <summary>
        /// 配置文件名
        /// </summary>
        private const string CONFIG_FILE = "Shop.xml";
        /// <summary>
        /// 备份配置文件名
        /// </summary>
        private const string LAST_CONFIG_FILE = "LastShop.xml";
        /// <summary>
        /// 临时配置文件名
        /// </summary>
        private const string TEMP_CONFIG_FILE = "TempShop.xml";

        /// <summary>
        /// 当前配置文件目录路径
        /// </summary>
        private const string CONFIG_PATH = "Resources/Data/Shop.xml";

        /// <summary>
        /// 备份配置文件目录路径
        /// </summary>
        private const string LAST_CONFIG_PATH = "Resources/Data/LastShop.xml";

        /// <summary>
        /// 临时配置文件目录路径
        /// </summary>
        private const string TEMP_CONFIG_PATH = "Resources/Data/TempShop.xml";


        /// <summary>
        /// 保存配置文件
        /// </summary>
        /// <param name="pItems">要保存商品的集合</param>
        public static void SaveConfig(System.Collections.Generic.IEnumerable<IShopItem> pItems)
        {
            try
            {

                XmlDocument doc = new XmlDocument();
                XmlElement root = doc.CreateElement(NODE_ROOT);
                doc.AppendChild(root);

                XmlAttribute attr = doc.CreateAttribute(TAG_SELECTED_ITEM_NAME);
                // No selection is saved as an empty name.
                attr.Value = (Shop.Inst.SelectedItem == null) ? string.Empty : Shop.Inst.SelectedItem.Name;
                root.Attributes.Append(attr);

                attr = doc.CreateAttribute(TAG_ADS);
                attr.Value = GetAdsPriceString(); 
                root.Attributes.Append(attr);
                // Item order in the file follows pItems; LoadConfig keeps the first entry when a
                // name repeats.
                foreach (IShopItem item in pItems)
                {
                    XmlElement node = doc.CreateElement(NODE_ITEM);
                    root.AppendChild(node);

                    attr = doc.CreateAttribute(TAG_ITEM_NAME);
                    attr.Value = item.Name;
                    node.Attributes.Append(attr);

                    attr = doc.CreateAttribute(TAG_ITEM_PRICE);
                    attr.Value = GetItemPriceString(item); ;
                    node.Attributes.Append(attr);
                }

                string directory = GetConfigFileDirectory();
                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }

                // The backup deletes the main file, which File.Move needs because it throws when
                // the target exists. If that delete fails, the move throws and is logged, leaving
                // the new state in the temp file, which LoadConfig reads only when the main file
                // is missing.
                BackupsShopConfig();

                // If doc.Save throws, the move is skipped and LastShop.xml holds the previous
                // state.
                doc.Save(GetTempConfigFilePath());
                File.Move(GetTempConfigFilePath(), GetConfigFilePath());
            }
            catch (Exception ex)
            {
                Debug.LogError("Saving Shop Config:" + ex.Message);
            }
        }

        /// <summary>
        /// 载入文件内容
        /// </summary>
        /// <returns>商品集合</returns>
        public static System.Collections.Generic.Dictionary<string, bool> LoadConfig()
        {
            System.Collections.Generic.Dictionary<string, bool> items = new System.Collections.Generic.Dictionary<string, bool>();
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            try
            {
                string path = GetConfigFilePath();
                // Falls back to the temp file, which exists when a save wrote it but did not move
                // it; LastShop.xml is not read here.
                if (!File.Exists(path))
                {
                    path = GetTempConfigFilePath();
                }
                if (!File.Exists(path))
                {
                    // A missing file is reported through the catch below as a warning, and an
                    // empty dictionary is returned.
                    throw new Exception("shop config file not exists");
                }
                doc.Load(path);

                // Selects the document element only if it is named Items; any other root yields an
                // empty result with no side effects.
                XmlNode root = doc.SelectSingleNode(NODE_ROOT);
                if (root == null)
                {
                    return items;
                }
                XmlElement rootElement = root as XmlElement;
                if (rootElement.HasAttribute(TAG_SELECTED_ITEM_NAME))
                {
                    // Loading also restores shop state directly, so calling this changes
                    // Shop.Inst.SelectedItem and IsNoAds, not just the returned dictionary.
                    Shop.Inst.SelectedItem = Shop.Inst.GetItem(rootElement.Attributes[TAG_SELECTED_ITEM_NAME].Value);
                }
                if (rootElement.HasAttribute(TAG_ADS))
                {
                    Shop.Inst.IsNoAds = GetPrice(rootElement.Attributes[TAG_ADS].Value);
                }

                XmlNodeList itemNodes = root.SelectNodes(NODE_ITEM);
                if (itemNodes == null || itemNodes.Count == 0)
                {
                    return items;
                }

                foreach (object item in itemNodes)
                {
                    XmlElement element = item as XmlElement;
                    if (element != null)
                    {
                        string itemName;
                        bool itemPrice = false;
                        // Items missing either attribute are skipped rather than defaulted.
                        if (element.HasAttribute(TAG_ITEM_NAME))
                        {
                            itemName = element.Attributes[TAG_ITEM_NAME].Value;
                        }
                        else continue;
                        if (element.HasAttribute(TAG_ITEM_PRICE))
                        {
                            itemPrice = GetPrice(element.Attributes[TAG_ITEM_PRICE].Value);
                        }
                        else continue;
                        if (!items.ContainsKey(itemName))
                        {
                            items.Add(itemName, itemPrice);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the loop early. Entries read before it are still returned,
                // and shop state already set stays set.
                Debug.LogWarning("Loading Shop Config File:" + ex.Message);
                return items;
            }

            return items;
        }

        internal static string GetConfigFilePath()
        {
            return Application.persistentDataPath + "/" + CONFIG_PATH;
        }

        /// <summary>
        /// 获取新、备份的配置文件是否存在
        /// </summary>
        /// <returns>获取存在的文件路径</returns>
        public static string GetConfigFilePathIfExists()
        {
            // Prefers the main file, then the backup, and returns null when neither exists. Unlike
            // LoadConfig, this does not consider the temp file.
            if (File.Exists(GetConfigFilePath()))
                return Application.persistentDataPath + "/" + CONFIG_PATH;
            if (File.Exists(GetLastConfigFilePath()))
                return Application.persistentDataPath + "/" + LAST_CONFIG_PATH;

            return null;
        }
        internal static string GetTempConfigFilePath()
        {
            return Application.persistentDataPath + "/" + TEMP_CONFIG_PATH;
        }
        internal static string GetLastConfigFilePath()
        {
            return Application.persistentDataPath + "/" + LAST_CONFIG_PATH;
        }

        /// <summary>
        /// 备份商品配置文件
        /// </summary>
        private static void BackupsShopConfig()
        {
            if (File.Exists(GetConfigFilePath()))
            {
                try
                {
                    // The copy overwrites an earlier backup, so only one previous version is kept.
                    File.Copy(GetConfigFilePath(), GetLastConfigFilePath(), true);
                    File.Delete(GetConfigFilePath());
                }
                catch (Exception ex)
                {
                    Debug.LogError("Backups Shop Config:" + ex.Message);
                }
            }
        }

        /// <summary>
        /// 获取配置文件所在目录路径
        /// </summary>
        /// <returns>特定格式的路径</returns>
        private static string GetConfigFileDirectory()
        {
            return Application.persistentDataPath + "/" + CONFIG_DIRECTORY;
        }

        private static string GetItemPriceString(IShopItem pItem)
        {
            // Random.Range with int bounds excludes the maximum, so value is at most 2147483646.
            // Adding 1 reaches at most int.MaxValue and cannot overflow.
            int value = UnityEngine.Random.Range(0, int.MaxValue);
            // Activated forces an even number and inactive an odd one: for example, 7 becomes 8
            // when activated and 12 becomes 13 when not. The random part makes the ciphertext
            // differ between saves.
            if (pItem.IsActivated)
            {
                if (value % 2 != 0)
                    value++;
            }
            else
            {
                if (value % 2 == 0)
                    value++;
            }
            string priceStr = Cryptography.DES.DESEncrypt(value.ToString());

            return priceStr;
        }

        private static bool GetPrice(string pEncryptedPrice)
        {
            if (string.IsNullOrEmpty(pEncryptedPrice)) 
                return false;
            int price = 1;
            // Text that is not valid Base64 makes DESDecrypt throw before the try, so the
            // exception reaches the catch in LoadConfig and stops the load there.
            string decrypted = Cryptography.DES.DESDecrypt(pEncryptedPrice);
            try
            {
                // Decrypted text that is not a number throws here, leaving price at 1, which is
                // odd and reads as false.
                price = Convert.ToInt32(decrypted);
            }
            catch
            {
            }
            return price % 2 == 0;
        }

        private static string GetAdsPriceString()
        {
            int value = UnityEngine.Random.Range(0, int.MaxValue);
            // Same parity scheme as GetItemPriceString, driven by the ad-removal flag.
            if (Shop.Inst.IsNoAds)
            {
                if (value % 2 != 0)
                    value++;
            }
            else
            {
                if (value % 2 == 0)
                    value++;
            }
            string priceStr = Cryptography.DES.DESEncrypt(value.ToString());

            return priceStr;
        }
    }
}
