// Stand-in for the engine's UnityEngine.SystemInfo (not the engine's code): the device id, made once per data
// folder and kept in the file "device_id" there.
using System;
using System.IO;

namespace UnityEngine
{
    public static class SystemInfo
    {
        static readonly object gate = new object();

        public static string deviceUniqueIdentifier
        {
            get
            {
                lock (gate)
                {
                    string file = Path.Combine(Application.persistentDataPath, "device_id");
                    if (File.Exists(file))
                    {
                        string kept = File.ReadAllText(file).Trim();
                        if (kept.Length > 0) return kept;
                    }
                    string id = Guid.NewGuid().ToString("N");
                    File.WriteAllText(file, id);
                    return id;
                }
            }
        }
    }
}
