// Plays Unity's part: builds scene 0 (the menu) or 1 (the kitchen) in code as their scenes are wired,
// runs fixed frames, turns each typed line into a button, click or key, and prints what the player sees.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public static class Program
{
    /// <summary>
    /// The one behaviour of the loaded scene. Do, Send and Show all act on it, and Load replaces
    /// it.
    /// </summary>
    static MonoBehaviour script;
    /// <summary>
    /// Set through Application.quitting. It ends Main's read loop and stops Do from showing a frame
    /// after the game quits. Load sets it back to false.
    /// </summary>
    static bool quit;

    public static void Main()
    {
        // Subscribed before the first scene loads, so a quit raised during Start or any later
        // frame ends the loop.
        Application.quitting += () => quit = true;
        Load(0);
        Show();
        for (string line; !quit && (line = Console.ReadLine()) != null; )
            Do(line);
    }

    public static void Load(int index)
    {
        // Clearing the scene and the waiting coroutines keeps a coroutine of the old scene from
        // stepping in the new one. Resetting requested keeps Frame from loading the scene again.
        // Time.time goes on counting.
        GameObject.scene.Clear();
        MonoBehaviour.waiting.Clear();
        SceneManager.requested = -1;
        quit = false;
        // Index 0 builds the menu; any other index builds the kitchen.
        script = index == 0 ? BuildMenu() : BuildKitchen();
        Send("Start");
    }

    public static void Do(string line)
    {
        // Splitting into at most two parts keeps names with spaces whole: "click Spawn Last" gives
        // word "click" and rest "Spawn Last".
        string[] words = line.Trim().Split(' ', 2);
        string word = words[0], rest = words.Length > 1 ? words[1] : "";
        // A button word counts only when the loaded script has that type, so "next" typed in the
        // menu falls through to the unknown message.
        Action button = (word, script) switch
        {
            ("play", Level level) => level.NextScene,
            ("tutorial", Level level) => level.TutorialOpen,
            ("close", Level level) => level.TutorialClose,
            ("exit", Level level) => level.ExitGame,
            ("next", GameManager kitchen) => kitchen.NextCam,
            ("prev", GameManager kitchen) => kitchen.PreviousCam,
            _ => null
        };
        int frames = 1;
        // Each accepted input runs one frame. "wait 2.5" runs Math.Round(2.5 / 0.0625) = 40
        // frames.
        if (button != null)
            button();
        else if (word == "click" && GameObject.Find(rest) is GameObject target)
        {
            // The stub camera reads the mouse position as a world point, so the ray from the
            // camera passes through the clicked object's centre.
            Input.mousePosition = target.transform.position;
            Input.buttonDown = 0;
        }
        else if (word == "right")
            Input.buttonDown = 1;
        else if (word == "esc")
            Input.keyDown = KeyCode.Escape;
        else if (word == "wait" && float.TryParse(rest, out float seconds))
            frames = (int)Math.Round(seconds / Time.deltaTime);
        else if (word == "look")
        {
            // Lists every active object without running a frame or showing the scene.
            foreach (GameObject gameObject in GameObject.scene)
                if (gameObject.active)
                    Console.WriteLine($"{gameObject.name} at {gameObject.transform.position}");
            return;
        }
        else
        {
            Console.WriteLine(word == "click" ? $"There is no {rest} in sight." : $"Unknown here: {line}");
            return;
        }
        for (int i = 0; i < frames; i++)
            Frame();
        // Skipping Show after a quit means nothing is printed for the frame that quit.
        if (!quit)
            Show();
    }

    static void Frame()
    {
        // The clock moves before Update and before RunDue, so a wait started in this frame is
        // measured from the new time.
        Time.time += Time.deltaTime;
        Send("Update");
        MonoBehaviour.RunDue();
        // Presses are cleared after the frame, so a click or key counts for exactly one Update.
        Input.keyDown = null;
        Input.buttonDown = null;
        // The load waits until the frame is done, so the rest of the frame runs in the old scene.
        if (SceneManager.requested >= 0)
            Load(SceneManager.requested);
    }

    static void Send(string message)
    {
        try
        {
            // Finds a public or private instance method by name. If the script has no such method,
            // nothing is called.
            script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, null);
        }
        catch (TargetInvocationException e)
        {
            // The script's exception is printed and the game goes on.
            MonoBehaviour.Log(e.InnerException);
        }
    }

    static void Show()
    {
        if (script is Level level)
            Console.WriteLine("Menu. The tutorial picture is " + (level.tutorImage.gameObject.active ? "shown" : "hidden"));
        if (script is GameManager kitchen)
        {
            Console.WriteLine("Potion: " + kitchen.potionName.text);
            // Any colour other than Color.green is printed as "white".
            foreach (Text need in kitchen.recipeNeedsText)
                Console.WriteLine($"  {need.text} ({(need.color == Color.green ? "green" : "white")})");
            Console.WriteLine("Subtitle: " + kitchen.subtitleText.text);
            Console.WriteLine("Camera at " + kitchen.cam.transform.position);
        }
    }

    static MonoBehaviour BuildMenu()
    {
        var level = new GameObject("Menu").AddComponent<Level>();
        level.tutorImage = new GameObject("Tutorial").AddComponent<RawImage>();
        level.tutorImage.gameObject.SetActive(false);
        return level;
    }

    static MonoBehaviour BuildKitchen()
    {
        string[] ingredients = { "Apple", "Mushroom", "Frog", "Feather", "Bone", "Crystal" };
        var kitchen = new GameObject("Kitchen").AddComponent<GameManager>();
        // Each ingredient is an asset with a Collider. Being out of the scene, it is invisible to
        // Find and Raycast.
        kitchen.objects = ingredients.Select(name => Asset(name, "Malzemeler").AddComponent<Collider>().gameObject).ToArray();
        // The six shelves sit at x -3, y 3 and z -5, -3, -1, 1, 3, 5.
        kitchen.witch = ingredients.Select((name, i) => Place("Shelf " + (i + 1), -3, 3, 2 * i - 5)).ToArray();
        kitchen.objectNames = new[] { "", "", "", "" };
        kitchen.recipeNeedsText = Enumerable.Range(1, 4).Select(i => new GameObject("Recipe " + i).AddComponent<Text>()).ToArray();
        kitchen.potionName = new GameObject("Potion Name").AddComponent<Text>();
        kitchen.subtitleText = new GameObject("Subtitle").AddComponent<Text>();
        kitchen.cam = Place("Main Camera", 0.357f, 2.711f, -0.397f).gameObject.AddComponent<Camera>();
        kitchen.cam.gameObject.tag = "MainCamera";
        kitchen.boiling = new GameObject("Boiling").AddComponent<AudioSource>();
        kitchen.pickUp = new GameObject("Pick Up").AddComponent<AudioSource>();
        kitchen.readyPotion = new[] { Asset("Bottle", "Untagged") };
        kitchen.selectedObjects = new GameObject[4];
        // The cauldron is the only clickable scene object the builder places. Its spawn point is
        // one unit above it and has no collider.
        Place("Cauldron", -2, 1, 1).gameObject.AddComponent<Collider>().gameObject.tag = "Finish";
        kitchen.spawnLast = Place("Spawn Last", -2, 2, 1);
        return kitchen;
    }

    // A prefab: an asset that the scene copies, not an object of the scene.
    static GameObject Asset(string name, string tag)
    {
        var asset = new GameObject(name) { tag = tag };
        // The constructor always adds the object to the scene, so it is removed here.
        GameObject.scene.Remove(asset);
        return asset;
    }

    static Transform Place(string name, float x, float y, float z)
    {
        Transform spot = new GameObject(name).transform;
        spot.position = new Vector3(x, y, z);
        return spot;
    }
}
