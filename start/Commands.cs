// The typed commands of the start: what a touch, a keyboard and a look at the screen would do.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

static class Commands
{
    /// <summary>Runs one command; false on quit.</summary>
    public static bool Run(string line)
    {
        if (line.Length == 0 || line.StartsWith("#")) return true;
        string[] parts = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        Console.WriteLine("> " + line);
        switch (parts[0])
        {
        case "quit":
            return false;
        case "wait":
            Host.RunUntil(() => false, float.Parse(parts[1], CultureInfo.InvariantCulture));
            break;
        case "click":
            {
                // the whole rest of the line, as a path may hold spaces ("/UI Root (2D)/...")
                GameObject go = Find(string.Join(" ", parts.Skip(1)));
                if (go != null) { UICamera.Click(go); Host.Frame(); }
            }
            break;
        case "type":
            {
                GameObject go = Find(parts[1]);
                UIInput input = go == null ? null : go.GetComponent<UIInput>();
                if (input != null) input.value = parts.Length > 2 ? parts[2] : "";
                else if (go != null) Console.WriteLine("no input field at " + parts[1]);
            }
            break;
        case "key":
            Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), parts[1], true));
            Host.Frame();
            break;
        case "bot":
            Bots.Run(parts[1]);
            break;
        case "screen":
            Screen();
            break;
        default:
            Console.WriteLine("commands: click PATH | type PATH TEXT | key NAME | wait SECONDS | screen | bot NAME | quit");
            break;
        }
        return true;
    }

    static GameObject Find(string path)
    {
        GameObject go = GameObject.Find(path);
        if (go == null) Console.WriteLine("nothing at " + path);
        return go;
    }

    // the active objects, as paths, with the text of their labels
    static void Screen()
    {
        Console.WriteLine("scene " + Application.loadedLevelName);
        foreach (GameObject go in GameObject.FindObjectsOfType<GameObject>().Where(g => g.transform.parent == null))
            Print(go.transform, "");
    }

    static void Print(Transform t, string parent)
    {
        if (!t.gameObject.activeSelf) return;
        string path = parent + "/" + t.name;
        UILabel label = t.GetComponent<UILabel>();
        UIInput input = t.GetComponent<UIInput>();
        Console.WriteLine(path + (label != null ? "  \"" + label.text + "\"" : "") + (input != null ? "  [" + input.value + "]" : ""));
        for (int i = 0; i < t.childCount; i++) Print(t.GetChild(i), path);
    }
}
