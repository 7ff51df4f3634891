/*
 * Static PlayerPrefs store for the values the game keeps between sessions: player data as JSON
 * under playerdata, coin and gem balances, the current day, ad settings, money mode, the scene to
 * load next and a mission reward. Each getter supplies a default when its key is missing, such as
 * 0 coins or day 1. Booleans are stored as 1 or 0.
 */
using UnityEngine;
using JsonFx.Json;

public class PrefManager : MonoBehaviour
{
    /// <summary>
    /// Builds player data from the bundled weapon and item JSON, then overlays saved entries by
    /// index. The saved order must match the bundled order. Saved entries past the bundled list
    /// are dropped. New bundled entries past the saved length keep their defaults.
    /// </summary>
    public static PlayerData GetPlayerData()
    {
        string data = PlayerPrefs.GetString("playerdata", string.Empty);
        PlayerData nData = new PlayerData();
        nData.weaponList = LevelLoader.ReadJsonFromResources<Weapon[]>("weapon");
        nData.itemList = LevelLoader.ReadJsonFromResources<EquipmentItem[]>("items");
        //if new start the game
        if (data == string.Empty)
        {
            SaveCurrentCoin(20000);
            SaveCurrentGem(10);
        }
        else
        {
            PlayerData oldData = JsonReader.Deserialize<PlayerData>(data);

            //integrate from local weapon to save game old data
            for (int i = 0; i < oldData.weaponList.Length && i < nData.weaponList.Length; i++)
            {
                nData.weaponList[i] = oldData.weaponList[i];
            }

            //integrate from local item to save game old data
            for (int i = 0; i < oldData.itemList.Length && i < nData.itemList.Length; i++)
            {
                nData.itemList[i] = oldData.itemList[i];
            }
        }
        // The merged data is written back at once, so the saved lists now have the bundled
        // lengths.
        data = JsonWriter.Serialize(nData);

        SavePlayerDataJson(data);

        return nData;
    }

    private static void SavePlayerDataJson(string data)
    {
        PlayerPrefs.SetString("playerdata", data);
    }

    public static void SaveActiveAdmob(bool isEnable)
    {
        PlayerPrefs.SetInt("adEnable", isEnable ? 1 : 0);
    }

    /// <summary>
    /// Ads count as enabled only when 1 was stored; the default of 0 reads as off.
    /// </summary>
    public static bool AdmobEnable
    {
        get { return PlayerPrefs.GetInt("adEnable", 0) == 1 ? true : false; }
    }

    public static void SaveAdmobInterId(string data)
    {
        PlayerPrefs.SetString("adinterid", data);
    }

    public static string AdmobIntertialId
    {
        get
        {
            return PlayerPrefs.GetString("adinterid", string.Empty);
        }
    }

    public static void SavePlayerData(PlayerData data)
    {
        string dataString = JsonWriter.Serialize(data);
        SavePlayerDataJson(dataString);
    }

    public static void SaveCurrentCoin(int value)
    {
        PlayerPrefs.SetInt("coin", value);
    }

    public static int CurrentCoin
    {
        get { return PlayerPrefs.GetInt("coin", 0); }
    }

    /// <summary>
    /// Reads as day 1 until a day has been saved.
    /// </summary>
    public static int CurrentDay
    {
        get { return PlayerPrefs.GetInt("day", 1); }
    }

    public static void SaveCurrentDay(int value)
    {
        PlayerPrefs.SetInt("day", value);
    }

    public static void SaveCurrentGem(int value)
    {
        PlayerPrefs.SetInt("gem", value);
    }

    public static int CurrentGem
    {
        get { return PlayerPrefs.GetInt("gem", 0); }
    }

    public static bool IsMakeMoneyMode
    {
        get 
        {
            return PlayerPrefs.GetInt("moneymode", 0) == 1 ? true : false;
        }
    }

    public static void SetMakeMoneyMode(bool value)
    {
        PlayerPrefs.SetInt("moneymode", value ? 1 : 0);
    }

    /// <summary>
    /// Stores the scene name that GetNextScene reads later; GetNextScene returns an empty string
    /// when none is stored.
    /// </summary>
    public static void SceneAfterLoading(string sceneName)
    {
        PlayerPrefs.SetString("nextscene", sceneName);
    }

    public static string GetNextScene()
    {
        return PlayerPrefs.GetString("nextscene", string.Empty);
    }

    public static void SaveMissionReward(int reward)
    {
        PlayerPrefs.SetInt("reward", reward);
    }

    public static int GetMissionReward()
    {
        return PlayerPrefs.GetInt("reward", 0);
    }
}
