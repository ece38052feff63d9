/*
 * Persists a User object through EncryptedPlayerPrefs by reflection. The constructor collects
 * every instance field, public or not, and installs the key list. Save then writes, and Load reads
 * back, each int, enum, float or string field under its own field name. Fields of any other type
 * are skipped in both directions.
 */
using System.Reflection;

public class DataKeeper
{
    User userInfo;
    FieldInfo[] fields;
    public DataKeeper(User userData)
    {
        userInfo = userData;

        // Captured once here, so Save and Load always walk the same field set; renaming a field
        // changes its storage key and leaves earlier saved data unread.
        fields = userInfo.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
        // Keys are set here, before any Save or Load on this instance can use them.
        EncryptedPlayerPrefs.keys = new string[5];
        EncryptedPlayerPrefs.keys[0] = "KEY_PLACEHOLDER_1";
        EncryptedPlayerPrefs.keys[1] = "KEY_PLACEHOLDER_2";
        EncryptedPlayerPrefs.keys[2] = "KEY_PLACEHOLDER_3";
        EncryptedPlayerPrefs.keys[3] = "KEY_PLACEHOLDER_4";
        EncryptedPlayerPrefs.keys[4] = "KEY_PLACEHOLDER_5";

    }
    public void Save()
    {

        foreach (FieldInfo f in fields)
        {
            // Enums are stored as their int value; the chain checks int, enum, float, then string.
            if (f.FieldType == typeof(int))
                EncryptedPlayerPrefs.SetInt(f.Name, (int)f.GetValue(userInfo));
            else if(f.FieldType.IsEnum)
                EncryptedPlayerPrefs.SetInt(f.Name, (int)f.GetValue(userInfo));
            else if (f.FieldType == typeof(float))
                EncryptedPlayerPrefs.SetFloat(f.Name, (float)f.GetValue(userInfo));
            else if (f.FieldType == typeof(string))
                EncryptedPlayerPrefs.SetString(f.Name, f.GetValue(userInfo) as string);
        }
	
    }
    public void Load()
    {

        foreach (FieldInfo f in fields)
        {
            if (f.FieldType == typeof(int))
                f.SetValue(userInfo, EncryptedPlayerPrefs.GetInt(f.Name));
            else if (f.FieldType.IsEnum)
                f.SetValue(userInfo, EncryptedPlayerPrefs.GetInt(f.Name));
            else if (f.FieldType == typeof(float))
                f.SetValue(userInfo, EncryptedPlayerPrefs.GetFloat(f.Name));
            else if (f.FieldType == typeof(string))
                f.SetValue(userInfo, EncryptedPlayerPrefs.GetString(f.Name));
        }
		
    }
    

}
