using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public static class SaveandLoad
{
    public static int savedGames = 0;
   

    public static void Save()
    {
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = File.Create(Application.persistentDataPath + "/savedGames.sav");
        bf.Serialize(file, savedGames);
        file.Close();
    }

    public static bool SaveGameExist()
    {
        if (File.Exists(Application.persistentDataPath + "/savedGames.sav"))
        {
            return true;
        }
        return false;
    }

    public static void DeleteFile()
    {
        string path = Application.persistentDataPath + "/savedGames.sav";
        if (!File.Exists(path))
        {
            Debug.Log("no file exists");
        }
        else
        {
            Debug.Log(" file exists, deleting...");
            File.Delete(path);
            RefreshEditorProjectWindow();

        }
    }

  static void RefreshEditorProjectWindow()
    {
#if UNITY_EDITOR
        UnityEditor.AssetDatabase.Refresh();
#endif
    }

}
