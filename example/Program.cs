/*
 * Builds the game from Scenes and then drives it from standard input. Launch resets the engine,
 * registers the scene builders and loads scene 0. Main then passes each input line to Run, which
 * splits it into words and dispatches on the first word. Game time moves only through
 * Engine.Frame, in fixed 1/30 s steps, which the wait, touch, pinch and scroll commands call. The
 * other commands act at once, between frames, and show prints the state that the game's scripts
 * leave behind.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part: loads the splash scene, then runs frames and delivers input, touches
/// and clicks as the commands on standard input say.
/// </summary>
public static class Program
{
    /// <summary>
    /// Every simulated frame lasts 1/30 s, so "wait 1" runs 30 frames.
    /// </summary>
    const float Step = 1f / 30f;
    const string Help = "commands: wait S | click NAME | enter NAME | touch DX DY | pinch D | scroll V | kill N | damage X | clear N | ad [NETWORK] | show | quit";

    public static void Main()
    {
        Launch(0);
        Console.WriteLine(Help);
        string line;
        // Input ends either at end of stream or at a line that reads "quit", with surrounding
        // spaces allowed.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            // As in Unity, an error is logged and the game goes on.
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
    }

    /// <summary>Starts the game as a new launch would, at the given scene.</summary>
    public static void Launch(int scene)
    {
        Engine.Reset();
        Scenes.Register();
        Engine.Load(scene);
    }

    public static void Run(string line)
    {
        // Empty entries are dropped, so "wait   2" still gives two words, and a blank line does
        // nothing.
        string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
            return;
        // The second word is read as a number, and a missing word gives 0. Commands that need a
        // name index w[1] directly, so leaving the name out throws, and Main reports the error.
        float n = w.Length > 1 ? Number(w[1]) : 0f;
        switch (w[0])
        {
            case "wait":
                // The small margin keeps float drift from adding an extra frame. "wait 1" steps t
                // through 0, 1/30 … 29/30 for 30 frames, while "wait 0.05" runs 2 frames, at t 0
                // and 0.033. A wait of zero or less runs none.
                for (float t = 0f; t < n - 0.0001f; t += Step)
                    Engine.Frame(Step);
                break;
            case "click":
                Click(w[1]);
                break;
            case "enter":
                // The named object gets OnTriggerEnter with the player car's collider, as if the
                // car had driven into it.
                GameObject target = GameObject.Find(w[1]);
                if (!target)
                    Console.WriteLine(w[1] + " is not shown");
                else
                    target.SendMessage("OnTriggerEnter", Object.FindObjectOfType<RCC_CarControllerV3>().GetComponent<Collider>());
                break;
            case "touch":
                // This is one frame with a single finger at (500, 500), moving by DX and DY.
                Frame(new Touch { phase = TouchPhase.Moved, position = new Vector2(500, 500), deltaPosition = new Vector2(n, Number(w[2])) });
                break;
            case "pinch":
                // The fingers land 200 apart, then move apart by D (together when D is negative).
                Frame(Finger(-100, 0, TouchPhase.Began), Finger(100, 0, TouchPhase.Began));
                // With D = 100, the fingers go from x 400 and 600 to 350 and 650, so their gap
                // grows from 200 to 300.
                Frame(Finger(-100 - n / 2, -n / 2), Finger(100 + n / 2, n / 2));
                break;
            case "scroll":
                // The axis is set before the frame runs, so scripts that read Mouse ScrollWheel in
                // that frame see the value.
                Input.SetAxis("Mouse ScrollWheel", n);
                Engine.Frame(Step);
                break;
            case "kill":
                // The cast truncates, so "kill 2.9" scores 2.
                Kill((int)n);
                break;
            case "damage":
                GameManager.inst.CarDamage(n);
                break;
            case "clear":
                GameManager.inst.SectorClear((int)n);
                break;
            case "ad":
                // The network name is matched against Ads ignoring case. An unknown name makes
                // Enum.Parse throw, and Main reports it.
                if (!AdsManager.Instance)
                    Console.WriteLine("no ad manager");
                else if (w.Length > 1)
                    AdsManager.Instance.ShowAds((Ads)Enum.Parse(typeof(Ads), w[1], true));
                else
                    AdsManager.Instance.ShowAds();
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine(Help);
                break;
        }
    }

    static float Number(string s)
    {
        float f;
        // Invariant culture makes "0.5" parse the same on any system locale. Text that does not
        // parse becomes 0.
        return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : 0f;
    }

    static Touch Finger(float x, float dx, TouchPhase phase = TouchPhase.Moved)
    {
        // x is an offset from the screen centre at 500. The finger stays at height 500 and moves
        // only sideways.
        return new Touch { phase = phase, position = new Vector2(500 + x, 500), deltaPosition = new Vector2(dx, 0) };
    }

    static void Frame(params Touch[] touches)
    {
        // Touches are set before the frame so the scripts that run in it can read them.
        Input.SetTouches(touches);
        Engine.Frame(Step);
    }

    static void Click(string name)
    {
        // Several buttons share a name, such as MainMenu on three panels. When that happens, the
        // first Selectable that FindObjectsOfType lists wins.
        GameObject go = Object.FindObjectsOfType<Selectable>().Select(s => s.gameObject).FirstOrDefault(g => g.name == name);
        Selectable s = go ? go.GetComponent<Selectable>() : null;
        if (s == null)
            Console.WriteLine(name + " is not shown");
        else if (!s.interactable)
            Console.WriteLine(name + " is not interactable");
        else if (s is Toggle)
            ((Toggle)s).isOn = !((Toggle)s).isOn;
        else
            ((Button)s).onClick.Invoke();
    }

    /// <summary>An enemy dies as its own script reports it.</summary>
    static void Kill(int score)
    {
        // Enemies named with "Human" sort first, and the stable sort keeps find order within each
        // group. The steps below then do the bookkeeping the enemy's own script would. Lowering
        // currentHumans lets CreateAI spawn a replacement human on its next Update.
        DestroyGameObject enemy = Object.FindObjectsOfType<DestroyGameObject>().OrderBy(e => e.name.StartsWith("Human") ? 0 : 1).FirstOrDefault();
        if (!enemy)
        {
            Console.WriteLine("no enemy to kill");
            return;
        }
        // DestroyImmediate removes the enemy now, so a following show or count no longer sees it.
        Object.DestroyImmediate(enemy.gameObject);
        AIContoller.manager.currentHumans--;
        ScorePanel.inst.zombieCounter++;
        GameManager.inst.zombieAll++;
        // The score floats through the same path a chest uses, but with true where Chest passes
        // false.
        GameManager.inst.GetComponent<ScoreFloating>().ShowScore(score, true);
    }

    static void Show()
    {
        // Only Text, Image, Button, Toggle, CanvasGroup, Camera and car components are printed,
        // one line each. A text's alpha appears only when it is below 1.
        Console.WriteLine("scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + ", time scale " + F(Time.timeScale));
        foreach (Component c in Object.FindObjectsOfType<Component>())
        {
            string name = c.name;
            if (c is Text)
                Console.WriteLine("  " + name + ": \"" + ((Text)c).text + "\"" + (((Text)c).color.a < 1f ? " alpha " + F(((Text)c).color.a) : ""));
            else if (c is Image)
                Console.WriteLine("  " + name + ": fill " + F(((Image)c).fillAmount) + " alpha " + F(((Image)c).color.a));
            else if (c is Button)
                Console.WriteLine("  [" + name + "]" + (((Button)c).interactable ? "" : " (not interactable)"));
            else if (c is Toggle)
                Console.WriteLine("  [" + (((Toggle)c).isOn ? "x" : " ") + "] " + name);
            else if (c is CanvasGroup)
                Console.WriteLine("  " + name + ": alpha " + F(((CanvasGroup)c).alpha) + " at " + c.transform.localPosition);
            else if (c is Camera || c is RCC_CarControllerV3)
                Console.WriteLine("  " + name + ": at " + c.transform.position + " angles " + c.transform.eulerAngles + (c is RCC_CarControllerV3 && !((RCC_CarControllerV3)c).engineRunning ? " (engine off)" : ""));
        }
        // Enemies are counted per name, giving for example "Skeleton x2, Human x3".
        var enemies = Object.FindObjectsOfType<DestroyGameObject>().GroupBy(e => e.name).Select(g => g.Key + " x" + g.Count());
        if (enemies.Any())
            Console.WriteLine("  enemies: " + string.Join(", ", enemies));
        if (GameManager.inst)
            Console.WriteLine("  road blocks on: " + string.Join(", ", GameManager.inst.colliderSectors.Where(r => r.activeSelf).Select(r => r.name)));
        if (AudioManager.inst)
        {
            float volume;
            AudioManager.inst.musicMixer.GetFloat("Volume", out volume);
            Console.WriteLine("  music: " + Sound(AudioManager.inst.music) + "; menu music: " + Sound(AudioManager.inst.menuMus) + "; mixer volume " + F(volume));
        }
        if (File.Exists(PlayerPrefs.path))
            Console.WriteLine("  prefs: " + string.Join(", ", File.ReadAllLines(PlayerPrefs.path).Select(l => l.Replace("\t", "=").Remove(l.IndexOf('\t') + 1, 1))));
    }

    static string Sound(AudioSource s)
    {
        return (s.clip ? s.clip.name : "none") + (s.isPlaying ? " playing" : " stopped") + " at " + F(s.time) + " s, volume " + F(s.volume);
    }

    static string F(float f)
    {
        // Values use two decimals and invariant culture, so 0.5 prints as "0.50".
        return f.ToString("0.00", CultureInfo.InvariantCulture);
    }
}
