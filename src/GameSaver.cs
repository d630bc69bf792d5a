/*
 * Holds all saved state in one in-memory string dictionary that other code reads and writes
 * directly, and mirrors it to a binary file in the persistent data folder. The static constructor
 * loads the file the first time the class is used. SaveGame writes an entry count followed by
 * key/value string pairs, and LoadData reads that same layout back.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public static class GameSaver{
    private static string playerSavePath;
    public static Dictionary<string, string> saveData; 

    static GameSaver() {
        saveData = new Dictionary<string, string>();
        playerSavePath = Application.persistentDataPath + "/playerStats.dat";

        LoadData();
    }

    public static void SaveGame() {
       if (!File.Exists(playerSavePath)) {
            File.Create(playerSavePath).Close();
        }

        // FileMode.Open does not truncate, so a shorter save leaves old bytes at the end of the
        // file; LoadData reads only count entries and ignores the rest.
        using (FileStream file = File.Open(playerSavePath, FileMode.Open))
        using (BinaryWriter writer = new BinaryWriter(file)) {
            writer.Write(saveData.Count);
            foreach (var entry in saveData) {
                writer.Write(entry.Key);
                // Null values are written as empty strings.
                writer.Write(entry.Value ?? string.Empty);
            }
        }
    }

    public static void LoadData() {
        if (File.Exists(playerSavePath)) {
            try {
                using (FileStream file = File.Open(playerSavePath, FileMode.Open))
                using (BinaryReader reader = new BinaryReader(file)) {
                    var loadedData = new Dictionary<string, string>();
                    int count = reader.ReadInt32();
                    for (int i = 0; i < count; i++) {
                        string key = reader.ReadString();
                        loadedData[key] = reader.ReadString();
                    }
                    // The dictionary is swapped in only after every entry is read, so an
                    // IOException, including a truncated file, leaves the previous data in place.
                    saveData = loadedData;
                }
            } catch (IOException) {
            }
        }
    }

    public static void DeleteSavegame() {
        // Clears the in-memory data as well as the file, so later reads see no saved keys.
        saveData = new Dictionary<string, string>();
        if (File.Exists(playerSavePath)) {
            File.Delete(playerSavePath);
        }
    }
}
