/*
 * Keeps small game settings as XML files under Application.persistentDataPath. HighLevel,
 * AudioIsON, RoundCount and HaveHelp each use their own file, whose root element is Data and which
 * holds one attribute. Their getters reload that file on every access and return a default when it
 * is absent, and their setters rebuild and overwrite the whole file. SaveConfig and LoadConfig
 * instead use a nested TempoNut/Data document in a Data subfolder, and they exchange only the
 * sound flag with AudioMgr. The String-to-value helpers turn any parse failure into a default
 * chosen by the caller.
 */
using System;
using System.IO;
using System.Xml;
using UnityEngine;

public class ConfigHelper
{
    /// <summary>
    /// Root element used only by SaveConfig and LoadConfig; the four per-setting files use Data as
    /// their root instead.
    /// </summary>
    private const string NODE_ROOT = "TempoNut";

    private const string NODE_GAME_DATA = "Data";
    private const string TAG_GAME_DATA_SCORE = "Score";
    private const string TAG_GAME_DATA_COIN = "Coin";
    private const string TAG_GAME_DATA_DISTANCE = "Distance";
    private const string TAG_GAME_DATA_SOUND = "SOUND";

    /// <summary>
    /// SaveConfig writes this attribute, and LoadConfig requires it to be present before it reads
    /// the sound flag.
    /// </summary>
    private const string TAG_GAME_DATA_LEVEL = "Level";

    private const string NODE_SHOP = "Shop";
    private const string TAG_SHOP_ITEM_SELECTED = "SelectedItem";

    /// <summary>
    /// Folder name used for Config.xml only; it is separate from Consts.DATA_DIRECTORY, which these
    /// paths do not use.
    /// </summary>
    private const string DATA_DIRECTORY = "Data";
    private const string CONFIG_HIGHLEVEL = "HighLevel.xml";
    private const string CONFIG_MUSIC = "Music.xml";
    private const string CONFIG_ROUNDCONT = "RoundCont.xml";
    private const string CONFIG_HELP = "Help.xml";
 
    public static int HighLevel
    {
        get
        {
            // With no file, the first level, 1, is reported.
            if (File.Exists(GetHighLevelPath()))
            {
                XmlDocument doc = new XmlDocument();
                // With a null XmlResolver, Load does not fetch external resources such as DTDs
                // that the file references.
                doc.XmlResolver = null;
                doc.Load(GetHighLevelPath());
                // With a bare name, SelectSingleNode on the document matches only a root element
                // named Data.
                var node = doc.SelectSingleNode(NODE_GAME_DATA);
                XmlElement xE = node as XmlElement;
                var value = xE.Attributes["level"].Value;
                // The attribute holds the DESEncrypt form written by the setter, so it is decoded
                // before parsing; a decoded string that is not an integer falls back to 1 through
                // StringToInt32.
                string deseValue = Cryptography.DES.DESDecrypt(value);
                return StringToInt32(deseValue, 1);
            }
            else
                return 1;
        }
        set
        {
            string valueStr = value.ToString();
            // The level is stored as its decimal text after DESEncrypt, so 7 is saved as the
            // encrypted form of "7"; the getter reverses both steps.
            string desCValue = Cryptography.DES.DESEncrypt(valueStr);
            XmlDocument doc = new XmlDocument();
            XmlElement rootNode = doc.CreateElement(NODE_GAME_DATA);
            XmlAttribute attr = doc.CreateAttribute("level");
            attr.Value = desCValue;
            rootNode.Attributes.Append(attr);
            doc.AppendChild(rootNode);
            // Save replaces the whole file, so only the newest value survives.
            doc.Save(GetHighLevelPath());
        }
    }

    public static bool AudioIsON
    {
        get
        {
            if (File.Exists(GetMusicPath()))
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(GetMusicPath());
                var node = doc.SelectSingleNode(NODE_GAME_DATA);
                XmlElement xE = node as XmlElement;
                var value = xE.Attributes["music"].Value;
                // bool.ToString writes "True" or "False", which Convert.ToBoolean reads back; any
                // other text yields true, which matches the default when there is no file.
                return StringToBool(value, true);
            }
            else
                return true;
        }
        set
        {

            XmlDocument doc = new XmlDocument();
            XmlElement rootNode = doc.CreateElement(NODE_GAME_DATA);
            XmlAttribute attr = doc.CreateAttribute("music");
            attr.Value = value.ToString();
            rootNode.Attributes.Append(attr);
            doc.AppendChild(rootNode);
            doc.Save(GetMusicPath());
        }

    }

    public static int RoundCount
    {
        get
        {
            if (File.Exists(GetRoundCountPath()))
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(GetRoundCountPath());
                var node = doc.SelectSingleNode(NODE_GAME_DATA);
                XmlElement xE = node as XmlElement;
                var value = xE.Attributes["roundCount"].Value;
                // Stored as plain text, unlike HighLevel; a value that cannot be parsed counts as
                // 0 rounds.
                return StringToInt32(value, 0);
            }
            else
                return 0;
        }
        set
        {

            XmlDocument doc = new XmlDocument();
            XmlElement rootNode = doc.CreateElement(NODE_GAME_DATA);
            XmlAttribute attr = doc.CreateAttribute("roundCount");
            attr.Value = value.ToString();
            rootNode.Attributes.Append(attr);
            doc.AppendChild(rootNode);
            doc.Save(GetRoundCountPath());
        }

    }

    public static bool HaveHelp
    {
        get
        {
            if (File.Exists(GetHelpPath()))
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(GetHelpPath());
                var node = doc.SelectSingleNode(NODE_GAME_DATA);
                XmlElement xE = node as XmlElement;
                var value = xE.Attributes["help"].Value;
                return StringToBool(value, false);
            }
            else
                return false;
        }
        set
        {

            XmlDocument doc = new XmlDocument();
            XmlElement rootNode = doc.CreateElement(NODE_GAME_DATA);
            XmlAttribute attr = doc.CreateAttribute("help");
            attr.Value = value.ToString();
            rootNode.Attributes.Append(attr);
            doc.AppendChild(rootNode);
            doc.Save(GetHelpPath());
        }
    }
   

    /// <summary>
    /// Writes a fresh Config.xml with Level fixed at "1" and SOUND taken from AudioMgr's current
    /// flag; any exception, from AudioMgr or from I/O, is logged instead of thrown.
    /// </summary>
    public static void SaveConfig()
    {
        try
        {
            var doc = new XmlDocument();
            XmlElement root = doc.CreateElement(NODE_ROOT);
            doc.AppendChild(root);
            XmlElement gameData = doc.CreateElement(NODE_GAME_DATA);
            root.AppendChild(gameData);
            XmlAttribute attrName;

            attrName = doc.CreateAttribute(TAG_GAME_DATA_LEVEL);
            attrName.Value = "1";
            gameData.Attributes.Append(attrName);

            attrName = doc.CreateAttribute(TAG_GAME_DATA_SOUND);
            attrName.Value = AudioMgr.Inst.IsAudioOn.ToString();
            gameData.Attributes.Append(attrName);

            string path = GetConfigFilePath();
            string directName = GetConfigFileDirectory();
            // The Data subfolder is created on demand because XmlDocument.Save does not create
            // directories.
            if (!Directory.Exists(directName))
            {
                Directory.CreateDirectory(directName);

            }
            doc.Save(path);
        }
        catch (Exception ex)
        {
            Debug.LogError("Saving Config:" + ex.Message);
        }
    }

    /// <summary>
    /// Reads Config.xml and applies only its SOUND flag to AudioMgr. A load failure, such as a
    /// missing file on first run, is logged at normal level and leaves audio unchanged; so does a
    /// document that lacks the TempoNut root or the Data child.
    /// </summary>
    public static void LoadConfig()
    {
        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;
        try
        {
            doc.Load(GetConfigFilePath());            
        }
        catch (Exception ex)
        {
            Debug.Log("Loading Config File:" + ex.Message);
            return;
        }
        var root = doc.SelectSingleNode(NODE_ROOT);
        if (root == null)
        {            
            return;
        }
        var xerObj = root.SelectSingleNode(NODE_GAME_DATA);
        if (xerObj != null)
        {
            XmlElement xeGameData = xerObj as XmlElement;
            if (xeGameData != null)
            {
                // Both attributes must be present, so a file that lacks Level is ignored even when
                // SOUND exists; a SOUND value that cannot be parsed turns audio on.
                if (xeGameData.HasAttribute(TAG_GAME_DATA_LEVEL) && xeGameData.HasAttribute(TAG_GAME_DATA_SOUND))
                    AudioMgr.Inst.IsAudioOn = StringToBool(xeGameData.Attributes[TAG_GAME_DATA_SOUND].Value, true);
            }
        }
    }

    #region Utility Function
    /// <summary>
    /// Convert.ToInt32 throws on text such as "abc" or on "2147483648", which is out of range, and
    /// those cases return pValueOnError; a null string gives 0 instead, because Convert returns 0
    /// rather than throwing.
    /// </summary>
    public static int StringToInt32(string pInput, int pValueOnError)
    {
        int result = pValueOnError;
        try
        {
            result = Convert.ToInt32(pInput);
        }
        catch { }

        return result;
    }
    /// <summary>
    /// Accepts "true" or "false" in any case, with surrounding whitespace; null gives false
    /// whatever pValueOnError is, because Convert.ToBoolean returns false for null.
    /// </summary>
    public static bool StringToBool(string pInput, bool pValueOnError = false)
    {
        bool result = pValueOnError;
        try
        {
            result = Convert.ToBoolean(pInput);
        }
        catch { }

        return result;
    }
    /// <summary>
    /// Convert.ToSingle parses with the current culture, so the decimal separator it expects
    /// depends on the device settings.
    /// </summary>
    public static float StringToSingle(string pInput, float pValueOnError)
    {
        float result = pValueOnError;
        try
        {
            result = Convert.ToSingle(pInput);
        }
        catch { }

        return result;
    }
    #endregion

    #region Utility Methods
    /// <summary>
    /// Renaming a file strands existing saves.
    /// </summary>
    private static string GetHighLevelPath()
    {
        // Joined with "/" directly onto persistentDataPath, giving
        // persistentDataPath/HighLevel.xml; the other per-setting paths follow the same pattern.
        return Application.persistentDataPath + "/" + CONFIG_HIGHLEVEL;
    }

    private static string GetMusicPath()
    {
        return Application.persistentDataPath + "/" + CONFIG_MUSIC;
    }

    private static string GetHelpPath()
    {
        return Application.persistentDataPath + "/" + CONFIG_HELP;
    }

    private static string GetRoundCountPath()
    {
        return Application.persistentDataPath + "/" + CONFIG_ROUNDCONT;
    }
    private static string GetConfigFilePath()
    {
        // Yields persistentDataPath/Data/Config.xml, with the file name taken from Consts.
        return GetConfigFileDirectory() + "/" + Consts.CONFIG_FILE;
    }

    private static string GetConfigFileDirectory()
    {
        return Application.persistentDataPath + "/" + DATA_DIRECTORY;
    }
    #endregion

}
