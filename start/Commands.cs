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
        case "sleep":
            // real time passes, no frames: the server stand-in's clocks run on it
            System.Threading.Thread.Sleep(TimeSpan.FromSeconds(double.Parse(parts[1], CultureInfo.InvariantCulture)));
            break;
        case "click":
            {
                // the whole rest of the line, as a path may hold spaces ("/UI Root (2D)/...")
                GameObject go = Find(string.Join(" ", parts.Skip(1)));
                if (go != null) { UICamera.Click(go); Host.Frame(); }
            }
            break;
        case "touch":
            {
                // a touch on a thing of the 3D world (a monster): where the main camera shows the top of its collider
                GameObject go = Find(string.Join(" ", parts.Skip(1)));
                if (go == null || Camera.main == null) break;
                Collider body = go.GetComponent<Collider>();
                Input.Touch(() => Camera.main.WorldToScreenPoint(body != null ? body.bounds.center + Vector3.up * body.bounds.extents.y : go.transform.position));
                Host.Frame(); Host.Frame();
            }
            break;
        case "type":
            {
                // the path may hold spaces too: it is the longest start of the rest that names an object
                string rest = string.Join(" ", parts.Skip(1));
                int cut = rest.Length;
                GameObject go = null;
                while (go == null && cut > 0)
                {
                    go = GameObject.Find(rest.Substring(0, cut));
                    if (go == null) cut = rest.LastIndexOf(' ', cut - 1);
                }
                if (go == null) { Find(parts[1]); break; }
                UIInput input = go.GetComponent<UIInput>();
                UIPopupList popup = go.GetComponent<UIPopupList>();
                if (input != null) input.value = rest.Substring(cut).Trim();
                // a drop-down list: the entry with that text is chosen, as a touch on it would
                else if (popup != null) { popup.value = rest.Substring(cut).Trim(); Host.Frame(); }
                else Console.WriteLine("no input field at " + rest.Substring(0, cut));
            }
            break;
        case "press":
            // the OnGUI button with that text, pressed in the next frame's pass
            GUI.Press(string.Join(" ", parts.Skip(1)));
            Host.Frame();
            break;
        case "fill":
            // OnGUI text field number N of the pass (as screen numbers them); "\n" types a new line
            GUI.Fill(int.Parse(parts[1]), parts.Length > 2 ? parts[2].Replace("\\n", "\n") : "");
            Host.Frame();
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
        case "load":
            // opens a scene, as the editor opens a test scene
            Application.LoadLevel(parts[1]);
            Host.Frame();
            break;
        case "export":
            Export.Run();
            break;
        default:
            Console.WriteLine("commands: click PATH | touch PATH | type PATH TEXT | press TEXT | fill N TEXT | key NAME | wait SECONDS | sleep SECONDS | screen | bot NAME | load SCENE | export | quit");
            break;
        }
        return true;
    }

    static GameObject Find(string path)
    {
        GameObject go = path.Contains('#') ? Nth(path) : GameObject.Find(path);
        if (go == null) Console.WriteLine("nothing at " + path);
        return go;
    }

    // a path with a part "NAME#N": the Nth of the children named NAME (from 1), as a touch picks one
    // of a row of copies that share their name
    static GameObject Nth(string path)
    {
        int mark = path.IndexOf('#');
        int start = path.LastIndexOf('/', mark);
        int end = path.IndexOf('/', mark);
        GameObject parent = GameObject.Find(path.Substring(0, start));
        string name = path.Substring(start + 1, mark - start - 1);
        if (parent == null || !int.TryParse(path.Substring(mark + 1, (end < 0 ? path.Length : end) - mark - 1), out int n)) return null;
        Transform child = Enumerable.Range(0, parent.transform.childCount).Select(i => parent.transform.GetChild(i))
            .Where(c => c.name == name && c.gameObject.activeSelf).Skip(n - 1).FirstOrDefault();
        return child == null || end < 0 ? child?.gameObject : child.Find(path.Substring(end + 1))?.gameObject;
    }

    // the active objects, as paths, with the text of their labels
    static void Screen()
    {
        Console.WriteLine("scene " + Application.loadedLevelName);
        foreach (GameObject go in GameObject.FindObjectsOfType<GameObject>().Where(g => g.transform.parent == null))
            Print(go.transform, "");
        foreach (string control in GUI.Shown) Console.WriteLine("gui " + control);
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
