using Newtonsoft.Json;
using System;
using System.IO;

namespace Obsalin;

/// <summary>
/// Settings of type T, read once from "T.json" beside the program; the members that file names
/// replace the defaults, and without the file the defaults stand.
/// </summary>
public abstract class BaseConfig<T> where T : new()
{
    public static T Current { get; } = Load();

    private static T Load()
    {
        var file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, typeof(T).Name + ".json");
        return File.Exists(file)
            ? JsonConvert.DeserializeObject<T>(File.ReadAllText(file), new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace })
            : new T();
    }
}
