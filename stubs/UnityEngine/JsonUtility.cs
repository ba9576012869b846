// Stand-in for UnityEngine.JsonUtility and Resources. JsonUtility hands on to Newtonsoft.Json with
// the engine serializer's rules: public and [SerializeField] fields, no properties, enums as
// numbers, lists and arrays replaced on load. Resources reads the JSON assets under Resources/
// beside the program into ScriptableObjects; a sprite asset is only a name. Not Unity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        /// <summary>
        /// Unity's FromJson refuses types derived from UnityEngine.Object and throws an
        /// ArgumentException; this stub builds any type, engine objects included, as a plain class.
        /// </summary>
        internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldsOnlyResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            Converters = { new PlaceholderConverter() },
        };

        public static string ToJson(object obj, bool prettyPrint)
        {
            return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, Settings);
        }

        public static T FromJson<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, Settings);
        }

        sealed class FieldsOnlyResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                List<MemberInfo> members = new List<MemberInfo>();
                for (Type t = objectType; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
                {
                    List<MemberInfo> declared = new List<MemberInfo>();
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (EngineHost.IsSerialized(f)) declared.Add(f);
                    }
                    members.InsertRange(0, declared);
                }
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                return property;
            }
        }

        /// <summary>Sprites and audio clips are blank placeholders, written and read as their names.</summary>
        sealed class PlaceholderConverter : JsonConverter
        {
            /// <summary>
            /// Unity's JsonUtility writes an engine object field as an object holding its instance
            /// ID, not as a name string, so JSON written here and JSON written by Unity differ for
            /// these fields.
            /// </summary>
            public override bool CanConvert(Type objectType)
            {
                return objectType == typeof(Sprite) || objectType == typeof(AudioClip);
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                if (reader.TokenType == JsonToken.Null) return null;
                Object placeholder = (Object)Activator.CreateInstance(objectType);
                placeholder.name = reader.Value as string;
                return placeholder;
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                writer.WriteValue(((Object)value).name);
            }
        }
    }

    public static class Resources
    {
        static readonly string root = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(root, path + ".json");
            return File.Exists(file) ? (T)Read(file, typeof(T)) : null;
        }

        /// <summary>Every asset in the folder and its subfolders, in path order; an empty array when there is none.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> found = new List<T>();
            string folder = Path.Combine(root, path);
            if (Directory.Exists(folder))
            {
                string[] files = Directory.GetFiles(folder, "*.json", SearchOption.AllDirectories);
                Array.Sort(files, StringComparer.Ordinal);
                foreach (string file in files) found.Add((T)Read(file, typeof(T)));
            }
            return found.ToArray();
        }

        static Object Read(string file, Type type)
        {
            Object asset = type == typeof(Sprite) || type == typeof(AudioClip)
                ? (Object)Activator.CreateInstance(type)
                : (Object)JsonConvert.DeserializeObject(File.ReadAllText(file), type, JsonUtility.Settings);
            asset.name = Path.GetFileNameWithoutExtension(file);
            return asset;
        }
    }
}
