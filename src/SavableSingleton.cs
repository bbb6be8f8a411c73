/*
 * Lazily loads one instance per derived type from JSON in PlayerPrefs, keyed by the type's full
 * name, and writes it back on Save; Reset drops both the stored JSON and the cached instance.
 */
using System;
using UnityEngine;
using LitJson;

public abstract class SavableSingleton<T> where T : SavableSingleton<T>, new()
{
    private static T instance;

    protected SavableSingleton() { }

    public static T Instance
    {
        get
        {
            if(instance == null)
            {
                // Float and decimal fields are written as double and string and read back by the
                // matching importers, so they survive a round trip; registration repeats each time
                // the instance is rebuilt.
                JsonMapper.RegisterExporter<float>((obj, writer) => writer.Write(Convert.ToDouble(obj)));
                JsonMapper.RegisterExporter<decimal>((obj, writer) => writer.Write(Convert.ToString(obj)));
                JsonMapper.RegisterImporter<double, float>(Convert.ToSingle);
                JsonMapper.RegisterImporter<int, long>(Convert.ToInt64);
                JsonMapper.RegisterImporter<string, decimal>(Convert.ToDecimal);

                var json = PlayerPrefs.GetString(GetSaveKey());
                if(json.Length > 0)
                {
                    instance = JsonMapper.ToObject<T>(json);
                }
                else
                {
                    instance = new T();
                }
            }

            return instance;
        }
    }

    public void Save()
    {
        PlayerPrefs.SetString(GetSaveKey(), JsonMapper.ToJson(this));
        PlayerPrefs.Save();
    }

    public void Reset()
    {
        PlayerPrefs.DeleteKey(GetSaveKey());
        // With the key deleted and the cache cleared, the next Instance access builds a default
        // object.
        instance = null;
    }

    private static string GetSaveKey()
    {
        return typeof(T).FullName;
    }
}
