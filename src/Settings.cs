/*
 * Holds the client's login, audio, quality, server-connection and per-character options in static
 * fields and moves them to and from Unity PlayerPrefs. Each Load method reads stored values, or
 * defaults when none exist, into the fields. The matching Save method writes the fields back and
 * calls PlayerPrefs.Save. Global entries use the PREF_KEY constants as they are, while the role-id
 * methods append the id to the key. Until the matching Load runs, the fields hold only their
 * initial values.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;

public class Settings
{
    /// <summary>
    /// Keys under which each setting is stored. Methods taking a roleId append the id to the key,
    /// so PREF_KEY_SKILL with role 42 is stored as "SKILL_INDEX42".
    /// </summary>
    public const string PREF_KEY_USERNAME = "USERNAME";
    public const string PREF_KEY_PASSWORD = "PASSWORD";
    public const string PREF_KEY_REMEMBERME = "REMEMBERME";
    public const string PREF_KEY_SERVER = "SERVER";
    public const string PREF_KEY_ROLEINDEX = "ROLEINDEX";
    public const string PREF_KEY_CHANNEL = "CHANNEL";
    public const string PREF_KEY_MAP = "MAP";
    public const string PREF_KEY_MUSIC = "MUSIC";
    public const string PREF_KEY_SOUND = "SOUND";
    public const string PREF_KEY_DISPLAY = "TITLE_DISPLAY";
    public const string PREF_KEY_PROMPTEQUIP = "PROMPTEQUIP";
    public const string PREF_KEY_SKILL = "SKILL_INDEX";
    public const string PREF_KEY_AI_SKILL = "AI_SKILL_INDEX";
    public const string PREF_KEY_PROPERTY = "PROPERTY_USING";
    public const string PREF_KEY_CHAT = "CHAT";
    public const string PREF_KEY_HP_MEDICINE = "HP_MEDICINE";
    public const string PREF_KEY_MP_MEDICINE = "MP_MEDICINE";
    public const string PREF_KEY_QUALITY = "QUALITY";
    public const string PREF_KEY_CENTER_HOST = "CENTER_HOST";
    public const string PREF_KEY_CENTER_PORT = "CENTER_PORT";
    public const string PREF_KEY_CENTER_URI = "CENTER_URI";
    public const string PREF_KEY_DISPLAY_COUNT = "DISPLAY_COUNT";


    /// <summary>
    /// Maps the quality setting to a level: quality 0, 1 or 2 gives 0, 2 or 5. Quality must stay in
    /// 0..2, or GetQualityLevel throws on the array index.
    /// </summary>
    private static int[] QUALITY_VALUES = new int[] { 0, 2, 5 };

    public static string username = string.Empty;
    public static string password = string.Empty;
    public static bool allowRemember = false;
    public static string server = string.Empty;
    public static byte channel = 0;
    /// <summary>
    /// Twelve slots each. Loading clears every slot to 0 before filling from the saved list, so
    /// slots missing from the saved string stay 0.
    /// </summary>
    public static int[] skillIndex = new int[12];
    public static int[] aiSkillIndex = new int[12];
    public static List<int> usingProperties = new List<int>();
	/// <summary>
	/// These start false, but LoadSystemDefaults sets them true when no value was ever saved.
	/// </summary>
	public static bool allowMusic = false; //default muted
    public static bool allowSound = false; //default muted
    public static byte display = 7;
    public static int hpMedicine = 0;
    public static int mpMedicine = 0;

    public static bool disableEquipmentPrompt = false;

    public static int quality = 0;
    public static int displayCount = 16;

    /// <summary>
    /// Null until LoadSystemDefaults runs, which falls back to the Constants values when nothing is
    /// stored.
    /// </summary>
    public static string centerHost;
    public static int centerPort = 0;
    public static string centerUri;

    public static int GetQualityLevel()
    {
        return QUALITY_VALUES[quality];
    }

    /// <summary>
    /// Turns text into a storable string. Each UTF-8 byte is XORed with the key byte at the same
    /// position modulo the key length, and the result is Base64-encoded. On any exception it logs
    /// and returns an empty string.
    /// </summary>
    private static string TextEncrypt(string content)
    {
        string str = string.Empty;
        try
        {
            byte[] contentbyte = System.Text.Encoding.UTF8.GetBytes(content);
            byte[] keybyte = System.Text.Encoding.UTF8.GetBytes(Constants.COMPANY);
            for (int i = 0; i < contentbyte.Length; i++)
            {
                contentbyte[i] ^= keybyte[i % keybyte.Length];
            }
            str = Convert.ToBase64String(contentbyte);
        }
        catch
        {
            Debug.Log("Failed encrypt " + content);
        }
        return str;
    }

    /// <summary>
    /// Reverses TextEncrypt: it Base64-decodes, XORs with the same repeating key bytes (XOR undoes
    /// itself) and reads the bytes as UTF-8. Input that is not valid Base64 makes it log and return
    /// an empty string.
    /// </summary>
    private static string TextDecrypt(string content)
    {
        string str = string.Empty;
        try
        {
            byte[] keybyte = System.Text.Encoding.UTF8.GetBytes(Constants.COMPANY);
            byte[] decodedbyte = Convert.FromBase64String(content);
            for (int i = 0; i < decodedbyte.Length; i++)
            {
                decodedbyte[i] ^= keybyte[i % keybyte.Length];
            }
            str = System.Text.Encoding.UTF8.GetString(decodedbyte);
        }
        catch
        {
            Debug.Log("Failed decrypt " + content);
        }
        return str;
    }

    public static void LoadAccount()
    {
        // The remember flag is stored as "Y" or "N". When it is not "Y", the username, password
        // and server fields keep whatever they already held.
        allowRemember = PlayerPrefs.GetString(PREF_KEY_REMEMBERME, "N") == "Y";
        if (allowRemember)
        {
            username = TextDecrypt(PlayerPrefs.GetString(PREF_KEY_USERNAME, string.Empty));
            password = TextDecrypt(PlayerPrefs.GetString(PREF_KEY_PASSWORD, string.Empty));
            server = PlayerPrefs.GetString(PREF_KEY_SERVER, string.Empty);
        }
    }

    public static void LoadSystemDefaults()
    {
        // The stored quality is used as is, so only values that index QUALITY_VALUES should ever
        // be saved.
        quality = PlayerPrefs.GetInt(PREF_KEY_QUALITY, 0);
        displayCount = PlayerPrefs.GetInt(PREF_KEY_DISPLAY_COUNT, 16);
        // A missing music or sound entry counts as "Y", so with no saved entry both are turned on.
        allowMusic = PlayerPrefs.GetString(PREF_KEY_MUSIC, "Y") == "Y";
        allowSound = PlayerPrefs.GetString(PREF_KEY_SOUND, "Y") == "Y";
        centerHost = PlayerPrefs.GetString(PREF_KEY_CENTER_HOST, Constants.CENTER_HOST);
        centerPort = PlayerPrefs.GetInt(PREF_KEY_CENTER_PORT, Constants.CENTER_PORT);
        centerUri = PlayerPrefs.GetString(PREF_KEY_CENTER_URI, Constants.CENTER_URI);
    }

    public static void LoadPreferences(int roleId)
    {
        // The byte casts match SavePreferences, which stores these byte fields as ints, so saved
        // values lie in 0..255.
        display = (byte)PlayerPrefs.GetInt(PREF_KEY_DISPLAY+roleId, 7);
        channel = (byte)PlayerPrefs.GetInt(PREF_KEY_CHANNEL+roleId, 0);
        disableEquipmentPrompt = PlayerPrefs.GetString(PREF_KEY_PROMPTEQUIP+roleId, "N") == "Y";
    }

    public static void LoadMedicines(int roleId)
    {
        hpMedicine = PlayerPrefs.GetInt(PREF_KEY_HP_MEDICINE + roleId, 0);
        mpMedicine = PlayerPrefs.GetInt(PREF_KEY_MP_MEDICINE + roleId, 0);
    }

    /// <summary>
    /// Reads the '|'-separated list written by SaveAISkills into aiSkillIndex by position. A piece
    /// that fails to parse or falls past slot 11 throws inside the try and is skipped, leaving that
    /// slot 0. The saved form ends in '|', so twelve numbers split into 13 pieces, and the empty
    /// 13th is dropped this way. An empty stored string gives one empty piece and all zeros.
    /// </summary>
    public static void LoadAISkills(int roleId)
    {
        String skillsIndexStr = PlayerPrefs.GetString(PREF_KEY_AI_SKILL+roleId, string.Empty);
        String[] skills = skillsIndexStr.Split('|');
        Array.Clear(aiSkillIndex, 0, aiSkillIndex.Length);
        for (int i = 0; i < skills.Length; i++)
        {
            try
            {
                aiSkillIndex[i] = Convert.ToInt32(skills[i]);
            }
            catch { }
        }
    }

    /// <summary>
    /// Same parsing as LoadAISkills, applied to the PREF_KEY_SKILL list and filling skillIndex.
    /// </summary>
    public static void LoadSkills(int roleId)
    {
        String skillsIndexStr = PlayerPrefs.GetString(PREF_KEY_SKILL+roleId, string.Empty);
        String[] skills = skillsIndexStr.Split('|');
        Array.Clear(skillIndex, 0, skillIndex.Length);
        for (int i = 0; i < skills.Length; i++)
        {
            try
            {
                skillIndex[i] = Convert.ToInt32(skills[i]);
            }
            catch { }
        }
    }

    /// <summary>
    /// Rebuilds usingProperties from the '|'-separated ids, and the list grows to fit. Unparsable
    /// pieces, including the empty one after the trailing '|', are skipped, so "3|8|" yields [3,
    /// 8].
    /// </summary>
    public static void LoadUsingProperties(int roleId)
    {
        String propIndexStr = PlayerPrefs.GetString(PREF_KEY_PROPERTY+roleId, string.Empty);
        String[] props = propIndexStr.Split('|');
        usingProperties.Clear();
        for (int i = 0; i < props.Length; i++)
        {
            try
            {
                int prop = Convert.ToInt32(props[i]);
                usingProperties.Add(prop);
            }
            catch { }
        }
    }

    /// <summary>
    /// Writes every field that LoadSystemDefaults reads, with booleans stored as "Y" or "N" to
    /// match its string comparisons.
    /// </summary>
    public static void SaveSystemDefaults()
    {
        PlayerPrefs.SetInt(PREF_KEY_QUALITY, quality);
        PlayerPrefs.SetInt(PREF_KEY_DISPLAY_COUNT, displayCount);
        PlayerPrefs.SetString(PREF_KEY_CENTER_HOST, centerHost);
        PlayerPrefs.SetInt(PREF_KEY_CENTER_PORT, centerPort);
        PlayerPrefs.SetString(PREF_KEY_CENTER_URI, centerUri);
        PlayerPrefs.SetString(PREF_KEY_MUSIC, allowMusic ? "Y" : "N");
        PlayerPrefs.SetString(PREF_KEY_SOUND, allowSound ? "Y" : "N");
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Puts a '|' after each id, so [3, 8] becomes "3|8|". An empty list stores an empty string.
    /// </summary>
    public static void SaveUsingProperties(int roleId)
    {
        String result = string.Empty;
        foreach (int id in usingProperties)
        {
            result += id + "|";
        }

        PlayerPrefs.SetString(PREF_KEY_PROPERTY+roleId, result);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Always writes all twelve slots, zeros included, so the stored string holds twelve numbers,
    /// each followed by '|'.
    /// </summary>
    public static void SaveAISkills(int roleId)
    {
        String result = string.Empty;
        foreach (int skill in aiSkillIndex)
        {
            result += skill + "|";
        }

        PlayerPrefs.SetString(PREF_KEY_AI_SKILL+roleId, result);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Same format as SaveAISkills, stored under the skill key.
    /// </summary>
    public static void SaveSkills(int roleId)
    {
        String result = string.Empty;
        foreach (int skill in skillIndex)
        {
            result += skill + "|";
        }

        PlayerPrefs.SetString(PREF_KEY_SKILL+roleId, result);
        PlayerPrefs.Save();
    }

    public static void SavePreferences(int roleId)
    {
        PlayerPrefs.SetInt(PREF_KEY_DISPLAY+roleId, display);
        PlayerPrefs.SetInt(PREF_KEY_CHANNEL+roleId, channel);
        PlayerPrefs.SetString(PREF_KEY_PROMPTEQUIP+roleId, disableEquipmentPrompt ? "Y" : "N");
        PlayerPrefs.Save();
    }
    /// <summary>
    /// With remember off, the stored username and password are overwritten with empty strings. With
    /// it on, they pass through TextEncrypt so that LoadAccount can reverse them with TextDecrypt.
    /// </summary>
    public static void SaveAccount()
    {
        PlayerPrefs.SetString(PREF_KEY_USERNAME, allowRemember ? TextEncrypt(username) : string.Empty);
        PlayerPrefs.SetString(PREF_KEY_PASSWORD, allowRemember ? TextEncrypt(password) : string.Empty);
        PlayerPrefs.SetString(PREF_KEY_REMEMBERME, allowRemember ? "Y" : "N");
        PlayerPrefs.Save();
    }
    public static void SaveMedicines(int roleId)
    {
        PlayerPrefs.SetInt(PREF_KEY_HP_MEDICINE + roleId, hpMedicine);
        PlayerPrefs.SetInt(PREF_KEY_MP_MEDICINE + roleId, mpMedicine);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Stores the server id without encoding. LoadAccount reads it back only when remember is on.
    /// </summary>
    public static void SaveServer(string serverId)
    {
        PlayerPrefs.SetString(PREF_KEY_SERVER, serverId);
        PlayerPrefs.Save();
    }
}
