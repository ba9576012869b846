using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The start: plays the engine's part. It loads scene 0, then reads the player's taps from standard
/// input, one command a line:
///   click Component.Method [argument]   a UI button or an animation event (not the store's grants)
///   tap GameObjectName                  a tap on a world object (OnPointerClick)
///   set Component.field value           typing into a text field, moving a slider, or a plain setting
///   scroll amount                       the mouse wheel, for one frame
///   show Component.field                prints a field: a text, an object's active state, a value
///   wait seconds                        runs frames, 60 a second
/// Saves go under GAME_DATA (default ./save); GAME_SEED seeds Random.
/// </summary>
public static class GameStart
{
    static void Main()
    {
        Boot(EngineHost.DataFolder);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    /// <summary>A fresh boot: forgets every object, loads scene 0 and runs its first frame.</summary>
    public static void Boot(string dataFolder)
    {
        EngineHost.Reset();
        EngineHost.DataFolder = Path.GetFullPath(dataFolder);
        Directory.CreateDirectory(EngineHost.DataFolder);
        EngineHost.SceneBuilder = Scenes.Build;
        EngineHost.LoadScene(0);
        EngineHost.Frame();
    }

    public static void Run(string line)
    {
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#")) return;
        string[] parts = line.Split(new[] { ' ' }, 3);
        string argument = parts.Length > 2 ? parts[2] : null;
        try
        {
            switch (parts[0])
            {
                case "click": Click(parts[1], argument); break;
                case "tap": Tap(line.Substring(4).Trim()); break;
                case "set": Set(parts[1], argument ?? ""); break;
                case "show": Debug.Log(Show(Resolve(parts[1], out _, out _))); break;
                case "scroll":
                    EngineHost.Scroll(float.Parse(parts[1], CultureInfo.InvariantCulture));
                    EngineHost.Frame();
                    break;
                case "wait": Wait(float.Parse(parts[1], CultureInfo.InvariantCulture)); break;
                default: Debug.Log("Unknown command: " + line); break;
            }
        }
        catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException || e is MissingMemberException || e is InvalidCastException)
        {
            Debug.Log("Cannot run '" + line + "': " + e.Message);
        }
    }

    public static void Wait(float seconds)
    {
        int frames = (int)Math.Round(seconds * 60);
        for (int i = 0; i < frames; i++) EngineHost.Frame();
    }

    static void Click(string target, string argument)
    {
        int dot = target.LastIndexOf('.');
        Component component = FindComponent(target.Substring(0, dot));
        string name = target.Substring(dot + 1);
        // Only the store grants a purchase, once it is paid.
        if (component is IAPManager || (component is ShopMenuControlHandler && name.StartsWith("Complete")))
        {
            Debug.Log("Cannot run 'click " + target + "': the store's part, not a player's tap");
            return;
        }
        foreach (MethodInfo method in component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
        {
            ParameterInfo[] parameters = method.GetParameters();
            if (method.Name != name || parameters.Length != (argument == null ? 0 : 1)) continue;
            object[] args = argument == null ? null : new[] { Convert(argument, parameters[0].ParameterType) };
            EngineHost.Invoke(component, method, args);
            EngineHost.Frame();
            return;
        }
        throw new MissingMemberException(component.GetType().Name + " has no public " + name + (argument == null ? "()" : "(argument)"));
    }

    /// <summary>
    /// The object is named, given as a path from a root object (Floors/2), or reached through a
    /// component's fields (EventMenuControlHandler.eventItemPanelSlots[0]).
    /// </summary>
    static void Tap(string objectName)
    {
        string[] path = objectName.Split(new[] { '/' }, 2);
        GameObject target = EngineHost.LiveObjects().Find(go => go.name == path[0] && go.activeInHierarchy && (path.Length == 1 || go.transform.parent == null));
        if (target == null && objectName.Contains("."))
        {
            object resolved = Resolve(objectName, out _, out _);
            target = resolved is Component c ? c.gameObject : resolved as GameObject;
        }
        if (target != null && path.Length > 1)
        {
            Transform child = target.transform.Find(path[1]);
            target = child == null ? null : child.gameObject;
        }
        if (target == null || !target.activeInHierarchy) throw new ArgumentException("no active object named " + objectName);
        EngineHost.Tap();
        foreach (Component component in EngineHost.ComponentsOf(target))
        {
            if (component is IPointerClickHandler handler) handler.OnPointerClick(new PointerEventData());
        }
        EngineHost.Frame();
    }

    /// <summary>
    /// What a player types or moves (a text or input field's text, a slider's value), or a plain
    /// setting (text, number, true/false) declared on the component itself; never saved data.
    /// </summary>
    static void Set(string path, string value)
    {
        object current = Resolve(path, out object owner, out FieldInfo field);
        if (current is GameObject go) current = Array.Find(EngineHost.ComponentsOf(go), c => c is TMP_Text) ?? go.GetComponent<TMP_InputField>();
        if (current is TMP_Text text) text.text = value;
        else if (current is TMP_InputField input) input.text = value;
        else if (current is Slider slider) slider.value = (float)Convert(value, typeof(float));
        else if (path.Split('.').Length == 2 && field != null && (field.FieldType == typeof(string) || field.FieldType.IsPrimitive)) field.SetValue(owner, Convert(value, field.FieldType));
        else throw new ArgumentException(path + " is not a text, a slider or a plain setting of a component");
    }

    /// <summary>Component.field[.field or [index]]...: the value, with the object and field that hold it.</summary>
    static object Resolve(string path, out object owner, out FieldInfo field)
    {
        string[] parts = path.Split('.');
        object current = FindComponentOrObject(parts[0]);
        owner = null;
        field = null;
        for (int i = 1; i < parts.Length; i++)
        {
            string part = parts[i];
            int index = -1;
            int bracket = part.IndexOf('[');
            if (bracket >= 0)
            {
                index = int.Parse(part.Substring(bracket + 1, part.Length - bracket - 2));
                part = part.Substring(0, bracket);
            }
            if (current == null) throw new ArgumentException(parts[i - 1] + " is null");
            owner = current;
            field = FindField(current.GetType(), part);
            Component named = current is GameObject go ? Array.Find(EngineHost.ComponentsOf(go), c => c.GetType().Name == part) : null;
            current = field != null ? field.GetValue(current) : named != null ? named : ReadProperty(current, part);
            if (index >= 0)
            {
                current = ((IList)current)[index];
                field = null;
            }
        }
        return current;
    }

    static FieldInfo FindField(Type type, string name)
    {
        for (Type t = type; t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (f != null) return f;
        }
        return null;
    }

    /// <summary>Engine objects show their state through properties (a name, an Image's sprite).</summary>
    static object ReadProperty(object target, string name)
    {
        PropertyInfo property = target.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public);
        if (property == null) throw new MissingMemberException(target.GetType().Name + " has no field " + name);
        return property.GetValue(target);
    }

    static string Show(object value)
    {
        switch (value)
        {
            case null: return "null";
            case TMP_Text text: return text.text;
            case TMP_InputField input: return input.text;
            case GameObject go: return go.activeSelf.ToString();
            case Slider slider: return slider.value.ToString(CultureInfo.InvariantCulture);
            case string s: return s;
            case IFormattable f: return f.ToString(null, CultureInfo.InvariantCulture);
            case bool b: return b.ToString();
            case UnityEngine.Object o: return o.name;
            default: return JsonUtility.ToJson(value, false);
        }
    }

    /// <summary>A component of the scene by type name, else a root object by name.</summary>
    static object FindComponentOrObject(string name)
    {
        GameObject root = EngineHost.LiveObjects().Find(go => go.name == name && go.transform.parent == null);
        try
        {
            return FindComponent(name);
        }
        catch (ArgumentException) when (root != null)
        {
            return root;
        }
    }

    static Component FindComponent(string typeName)
    {
        Component any = null;
        foreach (GameObject go in EngineHost.LiveObjects())
        {
            foreach (Component c in EngineHost.ComponentsOf(go))
            {
                if (c.GetType().Name != typeName) continue;
                if (go.activeInHierarchy) return c;
                any = any ?? c;
            }
        }
        if (any == null) throw new ArgumentException("no " + typeName + " in the scene");
        return any;
    }

    static object Convert(string value, Type type)
    {
        if (type == typeof(string)) return value;
        if (type.IsEnum) return Enum.Parse(type, value);
        return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }
}
