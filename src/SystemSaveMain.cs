using System;
using UnityEngine;

/// <summary>
/// The old battle template's saved settings, kept in PlayerPrefs. mySave is read from PlayerPrefs
/// on first use; the values the game writes (myTime, myAddMoney at game over) are written back at
/// once.
/// </summary>
public class SystemSaveMain
{
    public class SaveData
    {
        public bool Sound_Key;
        public bool Music_Key;
        public bool Shake_Key;
        /// <summary>
        /// Index into the language texts: 0 English, 1 simplified Chinese, 2 traditional Chinese,
        /// 3 Japanese, 4 Portuguese, 5 Russian.
        /// </summary>
        public int LanguageID;
        /// <summary>
        /// Distance the plane sits ahead of its touch point.
        /// </summary>
        public float Pot_Offset;

        /// <summary>
        /// Money added since myTime, the time of the last game over.
        /// </summary>
        public int myAddMoney
        {
            get { return PlayerPrefs.GetInt("SaveData_myAddMoney"); }
            set { PlayerPrefs.SetInt("SaveData_myAddMoney", value); }
        }

        public DateTime myTime
        {
            get
            {
                string ticks = PlayerPrefs.GetString("SaveData_myTime");
                return ticks == "" ? DateTime.MinValue : new DateTime(long.Parse(ticks), DateTimeKind.Utc);
            }
            set { PlayerPrefs.SetString("SaveData_myTime", value.Ticks.ToString()); }
        }

        public SaveData()
        {
            // Settings nobody has changed yet: sound, music and shake on, simplified Chinese.
            Sound_Key = LoadInt("SaveData_Sound_Key", 1) == 1;
            Music_Key = LoadInt("SaveData_Music_Key", 1) == 1;
            Shake_Key = LoadInt("SaveData_Shake_Key", 1) == 1;
            LanguageID = LoadInt("SaveData_LanguageID", 1);
            Pot_Offset = PlayerPrefs.HasKey("SaveData_Pot_Offset") ? float.Parse(PlayerPrefs.GetString("SaveData_Pot_Offset"), System.Globalization.CultureInfo.InvariantCulture) : 0f;
        }

        private static int LoadInt(string key, int defaultValue)
        {
            return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetInt(key) : defaultValue;
        }
    }

    private static SaveData save;
    public static SaveData mySave
    {
        get
        {
            if (save == null)
            {
                save = new SaveData();
            }
            return save;
        }
    }
}
