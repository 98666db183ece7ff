// Stand-in for Qarth's saved data: IDataClass objects written as JSON of their public fields in Application.persistentDataPath.
using System;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;

namespace Qarth
{
    public class DataDirtyRecorder
    {
        public bool isDirty { get; set; }
    }

    public abstract class IDataClass
    {
        private DataDirtyRecorder m_Recorder;
        private bool m_IsDirty;

        public void SetDirtyRecorder(DataDirtyRecorder recorder)
        {
            m_Recorder = recorder;
        }

        public void SetDataDirty()
        {
            m_IsDirty = true;
            if (m_Recorder != null)
            {
                m_Recorder.isDirty = true;
            }
        }

        internal void ClearDirty()
        {
            m_IsDirty = false;
        }

        public virtual void InitWithEmptyData()
        {
        }

        public virtual void OnDataLoadFinish()
        {
        }
    }

    public static class DataClassHandler<T> where T : IDataClass, new()
    {
        private static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions
        {
            IncludeFields = true,
            NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
        };

        private static T s_Data;

        static DataClassHandler()
        {
            Engine.OnReset += () => s_Data = null;
        }

        public static T data => s_Data;

        private static string path => Path.Combine(Application.persistentDataPath, typeof(T).Name + ".json");

        // Reads the save if there is one, else starts empty; then OnDataLoadFinish.
        public static void Load()
        {
            s_Data = null;
            if (File.Exists(path))
            {
                try
                {
                    s_Data = JsonSerializer.Deserialize<T>(File.ReadAllText(path), s_Options);
                }
                catch (Exception e)
                {
                    Log.e("DataClassHandler: bad save " + path + ": " + e.Message);
                }
            }
            if (s_Data == null)
            {
                s_Data = new T();
                s_Data.InitWithEmptyData();
            }
            s_Data.OnDataLoadFinish();
        }

        public static void Save()
        {
            if (s_Data == null)
            {
                return;
            }
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(path, JsonSerializer.Serialize(s_Data, s_Options));
            s_Data.ClearDirty();
        }
    }
}
