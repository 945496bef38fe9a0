/*
 * Drives a loaded scene from text commands and reports on the console. Execute parses one command
 * per call and turns it into Engine calls or a method call made through reflection. After every
 * command other than an empty line or quit, it runs one more frame. Errors are printed with the
 * [host] prefix rather than thrown, so a session continues after a bad line. Look builds a
 * plain-text snapshot of the screen from the engine's active objects, with positions in the same
 * screen pixels that swipe and click take.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// The player's side: runs one command a line (frames, swipes, taps, presses, pause) and describes the screen.
public static class Host
{
    /// <summary>
    /// The invariant culture makes numbers such as 0.5 or 320.5,200 parse and print the same way on
    /// any locale.
    /// </summary>
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    /// <summary>
    /// Returns false only for quit and true otherwise; an empty line does nothing, not even a
    /// frame. Any exception inside a command, including the index error from a missing argument, is
    /// printed as an error.
    /// </summary>
    public static bool Execute(string line)
    {
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return true;
        if (w[0] == "quit") return false;
        try
        {
            switch (w[0])
            {
                case "wait":
                    // For example, wait 0.5 hands half a second to Engine.Run.
                    float s = float.Parse(w[1], Inv);
                    Engine.Run(s);
                    Say("waited " + s.ToString(Inv) + " s");
                    break;
                case "swipe":
                    Vector3[] p = w.Skip(1).Select(Point).ToArray();
                    if (p.Length < 2) throw new ArgumentException("swipe needs two points or more");
                    // The pointer is held down for every point but the last, which releases it,
                    // with one frame per point. For example, swipe 320,200 320,800 presses at the
                    // first point in one frame and releases at the second in the next.
                    for (int i = 0; i < p.Length; i++)
                    {
                        Engine.Pointer(p[i], i < p.Length - 1);
                        Engine.Frame();
                    }
                    Say("swiped from " + w[1] + " to " + w[w.Length - 1] + " in " + p.Length + " frames");
                    break;
                case "click":
                    // Engine.Click names what it hit, or returns null when nothing is there.
                    string hit = Engine.Click(Point(w[1]));
                    Say("clicked " + w[1] + ": " + (hit ?? "nothing there"));
                    break;
                case "press":
                    // Everything after the target is joined back with single spaces into one
                    // argument, so press X.M a b passes the string a b.
                    Press(w[1], w.Length > 2 ? string.Join(" ", w.Skip(2)) : null);
                    break;
                case "pause":
                case "resume":
                    Engine.ApplicationPause(w[0] == "pause");
                    Say(w[0] == "pause" ? "paused" : "resumed");
                    break;
                case "look":
                    Console.Write(Look());
                    break;
                default:
                    throw new ArgumentException("unknown command " + w[0] + " (wait, swipe, click, press, pause, resume, look, quit)");
            }
        }
        catch (Exception e)
        {
            Say("error: " + e.Message);
        }
        // Runs even after a failed command, so the scene advances one frame per line.
        Engine.Frame();
        return true;
    }

    static void Say(string text) => Console.WriteLine("[host] " + text);

    /// <summary>
    /// Parses x,y in screen pixels with z set to 0. Anything but exactly two comma-separated parts
    /// throws, and Execute reports the error.
    /// </summary>
    static Vector3 Point(string xy)
    {
        string[] c = xy.Split(',');
        if (c.Length != 2) throw new FormatException("a point is x,y: " + xy);
        return new Vector3(float.Parse(c[0], Inv), float.Parse(c[1], Inv), 0);
    }

    // Calls a public method on the active component of type Target, or on the active object named Target.
    static void Press(string target, string arg)
    {
        // The target splits at its first dot: MenuController.ShowStorePanel gives the name
        // MenuController and the method ShowStorePanel. A missing dot, or a dot at the start, is
        // refused.
        int dot = target.IndexOf('.');
        if (dot < 1) throw new ArgumentException("press needs Target.Method");
        string name = target.Substring(0, dot), method = target.Substring(dot + 1);
        if (method == "RemoveAds") throw new ArgumentException("RemoveAds is refused: only a paid purchase or its restore removes ads (Billing.PurchasePressed, Billing.RestorePressed)");
        // Only components on active objects are searched. A type match, which also counts base
        // classes, wins over any match by object name, and it is taken even if it lacks the
        // method, which then fails just below.
        Component[] comps = Engine.AllObjects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Component>()).ToArray();
        Component c = comps.FirstOrDefault(x => IsType(x.GetType(), name))
            ?? comps.FirstOrDefault(x => x.gameObject.name == name && Find(x, method, arg) != null);
        if (c == null) throw new ArgumentException("nothing active is a " + name + " or named " + name + " with " + method);
        MethodInfo m = Find(c, method, arg)
            ?? throw new ArgumentException(c.GetType().Name + " has no public " + method + (arg == null ? "()" : "(arg)"));
        // The string is converted to the first parameter's type and every other parameter takes
        // its default, so press MenuController.ShowStorePanel 1 calls ShowStorePanel(1).
        object[] args = m.GetParameters().Select((p, i) => i == 0 && arg != null ? Convert.ChangeType(arg, p.ParameterType, Inv) : p.DefaultValue).ToArray();
        object result;
        // Exceptions thrown inside the method arrive wrapped; the inner one goes both to the
        // engine's report and to the console. A failed conversion is not wrapped and reaches
        // Execute's handler instead.
        try { result = m.Invoke(c, args); }
        catch (TargetInvocationException e)
        {
            Engine.ReportException(e.InnerException);
            Say("error: " + c.GetType().Name + "." + method + " threw " + e.InnerException.Message);
            return;
        }
        Say("pressed " + c.GetType().Name + "." + method + "(" + arg + ") on " + c.gameObject.name + (m.ReturnType == typeof(void) ? "" : " -> " + result));
    }

    /// <summary>
    /// Walks up the base types until it reaches null, so a component matches the name of any class
    /// it derives from.
    /// </summary>
    static bool IsType(Type t, string name) => t != null && (t.Name == name || IsType(t.BaseType, name));

    /// <summary>
    /// Takes the first public instance method with that name, inherited ones included, whose
    /// parameters fit. With no argument all of them must be optional; with one argument the first
    /// takes it and the rest must be optional.
    /// </summary>
    static MethodInfo Find(Component c, string name, string arg) =>
        c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).FirstOrDefault(m => m.Name == name
            && m.GetParameters().Length >= (arg == null ? 0 : 1) && m.GetParameters().Skip(arg == null ? 0 : 1).All(p => p.IsOptional));

    /// <summary>
    /// Rounds the main camera's screen point to whole pixels.
    /// </summary>
    static string Px(Vector3 world)
    {
        Vector3 s = Camera.main.WorldToScreenPoint(world);
        return Mathf.RoundToInt(s.x) + "," + Mathf.RoundToInt(s.y);
    }

    /// <summary>
    /// The centre of a rect's screen rectangle. For StoreButton on a 640x1136 screen, 20 + 130/2
    /// and 20 + 100/2 give 85,70.
    /// </summary>
    static string Px(RectTransform rt) => Mathf.RoundToInt(rt.screenRect.x + rt.screenRect.width / 2) + "," + Mathf.RoundToInt(rt.screenRect.y + rt.screenRect.height / 2);

    // The panels shown, each active text, the buttons' centres and where the ball, pins and stars are, in screen pixels.
    public static string Look()
    {
        var sb = new StringBuilder();
        sb.AppendLine("screen: " + Screen.width + "x" + Screen.height + ", camera size " + Camera.main.orthographicSize);
        // Panels are found through reflection over MenuController's public GameObject fields, with
        // prevPanel excluded, and listed only when active.
        MenuController menu = Object.FindObjectOfType<MenuController>();
        if (menu != null)
            sb.AppendLine("panels: " + string.Join(", ", typeof(MenuController).GetFields()
                .Where(f => f.FieldType == typeof(GameObject) && f.Name != "prevPanel")
                .Select(f => (GameObject)f.GetValue(menu)).Where(g => g != null && g.activeInHierarchy).Select(g => g.name)));
        foreach (GameObject g in Engine.AllObjects.Where(g => g.activeInHierarchy))
            foreach (Text t in g.GetComponents<Text>())
                if (t.enabled && t.text != "") sb.AppendLine("text " + g.name + ": " + t.text);
        // A button is listed only if it is active, enabled, interactable and has a rect of
        // positive width, which Btn gives every button it makes.
        var buttons = Engine.AllObjects.Where(g => g.activeInHierarchy && g.transform is RectTransform rt && rt.screenRect.width > 0
            && g.GetComponent<Button>() is Button b && b.enabled && b.interactable).Select(g => g.name + " " + Px((RectTransform)g.transform));
        if (buttons.Any()) sb.AppendLine("buttons: " + string.Join("; ", buttons));
        GameController game = Object.FindObjectOfType<GameController>();
        if (game != null)
        {
            // The level is named after the method of the current level delegate.
            if (game.level.currentLevel != null) sb.AppendLine("level: " + game.level.currentLevel.Method.Name);
            TutorialController tutorial = Object.FindObjectOfType<TutorialController>();
            // The tutorial shown is the last trigger sent to its animator, unless that trigger was
            // Stop.
            string shown = tutorial?.tutorialAnimator.Triggers.LastOrDefault();
            if (shown != null && shown != "Stop") sb.AppendLine("tutorial: " + shown);
            if (game.ball.gameObject.activeInHierarchy)
                sb.AppendLine("ball: " + Px(game.ball.transform.position) + (game.ball.moveController.IsAcceptingSwipes ? " (takes swipes)" : ""));
            foreach (GameObject pin in game.level.pinsInCurrentTurn.Where(p => p.activeInHierarchy))
                sb.AppendLine("pin: " + Px(pin.transform.position));
            // Collectables that have not been taken yet are listed as stars.
            foreach (GameObject g in Engine.AllObjects.Where(g => g.activeInHierarchy))
                if (g.GetComponent<CollectableController>() is CollectableController cc && !cc.isTaken)
                    sb.AppendLine("star: " + Px(g.transform.position));
        }
        ControllerPrototype proto = Object.FindObjectOfType<ControllerPrototype>();
        if (proto != null)
            sb.AppendLine("line: " + proto.lineRenderer.positionCount + " points; ball: " + Px(proto.ball.transform.position));
        if (Object.FindObjectOfType<iOSHapticFeedbackExample>() != null)
            sb.AppendLine("gui: 7 buttons \"Trigger <type>\", 300x50 px, one every 60 px from the top left");
        return sb.ToString();
    }
}
