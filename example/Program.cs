// The start: does Unity's part. Builds the scenes, launches Splash_Scene as at app start, then takes
// commands from standard input, one a line, and prints the screen after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // The scene builders are registered before Launch names the splash scene, the first scene
        // to load.
        Scenes.Register();
        UnityHost.Launch(Scenes.SPLASH_SCENE);
        Settle();
        string line;
        // The loop ends when a script calls Application.Quit, which sets quitCalled, or when
        // standard input runs out and ReadLine gives null.
        while (!UnityHost.quitCalled && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            // Split with a count of 2 keeps everything after the first space as one argument, so
            // "type New Name" gives the command "type" and the text "New Name". A blank line
            // leaves words[0] empty and falls through to the help line.
            string[] words = line.Trim().Split(' ', 2);
            string argument = words.Length > 1 ? words[1] : "";
            switch (words[0])
            {
                case "tap": Tap(argument); break;
                case "type": Type(argument); break;
                // Parsed with the invariant culture, so "wait 1.5" means one and a half seconds
                // whatever the machine's locale.
                case "wait": UnityHost.Run(float.Parse(argument, CultureInfo.InvariantCulture)); break;
                case "allow":
                case "deny":
                    // allow and deny share one branch: the bool tells Answer which callback to
                    // run, and a false return means no dialog was waiting.
                    if (!AndroidPermissionsManager.Answer(words[0] == "allow")) Console.WriteLine("No permission dialog is open.");
                    break;
                case "pause": UnityHost.Focus(false); break;
                case "resume": UnityHost.Focus(true); break;
                default: Console.WriteLine("Commands: tap NAME, type TEXT, wait SECONDS, allow, deny, pause, resume"); break;
            }
            Settle();
        }
    }

    static void Settle()
    {
        // Half a second of frames lets work queued for coming frames, such as a scene load or an
        // ad's load event, run before the screen is printed.
        UnityHost.Run(0.5f);
        Console.WriteLine("== " + SceneManager.GetActiveScene().name);
        List<string> buttons = new List<string>();
        foreach (GameObject go in UnityHost.GameObjects.Where(Visible))
        {
            Button button = go.GetComponent<Button>();
            if (button != null) buttons.Add("[" + go.name + (button.interactable ? "]" : " (can't tap)]"));
            string text = go.GetComponent<Text>()?.text ?? go.GetComponent<TextMeshProUGUI>()?.text;
            // Text whose alpha is zero is left out. An object with no CanvasRenderer counts as
            // alpha 1, so only a faded graphic hides its text.
            if (!string.IsNullOrEmpty(text) && (go.GetComponent<CanvasRenderer>()?.GetAlpha() ?? 1) > 0) Console.WriteLine("  \"" + text + "\"");
            string trigger = go.GetComponent<Animator>()?.lastTrigger;
            if (trigger != null) Console.WriteLine("  " + go.name + " animator: " + trigger);
        }
        Console.WriteLine("  buttons: " + string.Join(" ", buttons));
    }

    // Active, and neither it nor a parent scaled to zero or slid off screen: the menu's Animator
    // plays no clips here, so the menu shows only after its trigger "MenuOn".
    static bool Visible(GameObject go)
    {
        // Walks from the object up through every parent. A button under MenuPanel stays hidden
        // until the menu's Animator gets "MenuOn", and it hides again after any other trigger.
        for (Transform t = go.transform; t != null; t = t.parent)
            if (t.localScale == Vector3.zero || (t.GetComponent<Animator>() is Animator menu && menu.lastTrigger != "MenuOn")) return false;
        return go.activeInHierarchy;
    }

    static void Tap(string name)
    {
        // When several visible objects share this name, the first one with a Button, in
        // UnityHost.GameObjects order, is tapped.
        Button button = UnityHost.GameObjects.Where(go => go.name == name && Visible(go)).Select(go => go.GetComponent<Button>()).FirstOrDefault(b => b != null);
        if (button == null) Console.WriteLine(name + " is not on screen: not tapped.");
        else if (!button.interactable) Console.WriteLine(name + " can't be tapped now: not tapped.");
        else button.onClick.Invoke();
    }

    static void Type(string text)
    {
        // The first visible InputField takes the text, whatever its name. Invoking onEndEdit then
        // runs its listeners as if the user had finished typing.
        InputField field = UnityHost.GameObjects.Where(Visible).Select(go => go.GetComponent<InputField>()).FirstOrDefault(f => f != null);
        if (field == null)
        {
            Console.WriteLine("No text field is on screen.");
            return;
        }
        field.text = text;
        field.onEndEdit.Invoke(text);
    }
}
