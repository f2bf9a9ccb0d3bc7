// The start: plays the host's part (Unity's player) on the stand-in. It registers the scenes, loads
// the main menu, runs frames and reads typed commands, one a line, from standard input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// Printed once after the first frame and again after every command that Execute rejects.
    /// </summary>
    private const string Help = "commands: run N | key Escape|LeftShift | move H V | mouse X Y | press 0|1 | release 0|1 | click METHOD | show | quit";

    public static void Main()
    {
        // Register must run first: it fills SceneManager.buildScenes, and build index 0 is the
        // main menu it lists first.
        Scenes.Register();
        SceneManager.LoadScene(0);
        // One frame runs before the help text, so anything the menu scene prints in that frame
        // comes first.
        PlayerLoop.RunFrame();
        Console.WriteLine(Help);
        string line;
        // The loop ends on a quit request, from the quit command or from a script calling
        // Application.Quit, or at the end of input, when ReadLine returns null.
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            // As Unity's console does, a script's exception is logged and the game goes on.
            try
            {
                if (!Execute(line)) Console.WriteLine(Help);
            }
            catch (Exception e)
            {
                // Methods run through reflection in Click arrive wrapped in a
                // TargetInvocationException, so the inner exception is printed when there is one.
                Console.WriteLine((e.InnerException ?? e).GetType().Name + ": " + (e.InnerException ?? e).Message);
            }
        }
    }

    /// <summary>Carries out one typed command; false when it is unknown or malformed.</summary>
    public static bool Execute(string line)
    {
        // Empty entries are dropped, so runs of spaces act as one; an empty line leaves no words,
        // matches no case and returns false.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Only the arguments after the command word are parsed, with the invariant culture so
        // "0.5" reads the same in any locale; a word that is not a number becomes NaN. For "move 1
        // x", numbers is [1, NaN], numeric is false and the command is rejected.
        float[] numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? n : float.NaN).ToArray();
        bool numeric = !numbers.Any(float.IsNaN);
        switch (words.FirstOrDefault())
        {
            case "run" when numbers.Length == 1 && numeric:
                // The count is a float, so "run 2.5" runs frames for i = 0, 1 and 2, three in all;
                // zero or a negative count runs none.
                for (int i = 0; i < numbers[0] && !Application.quitRequested; i++) PlayerLoop.RunFrame();
                return true;
            // Enum.TryParse also accepts digit strings such as "27", so IsDefined is what limits
            // the word to a named KeyCode value.
            case "key" when words.Length == 2 && Enum.TryParse(words[1], out KeyCode key) && Enum.IsDefined(key):
                Input.PressKey(key);
                return true;
            case "move" when numbers.Length == 2 && numeric:
                Input.axes["Horizontal"] = numbers[0];
                Input.axes["Vertical"] = numbers[1];
                return true;
            case "mouse" when numbers.Length == 2 && numeric:
                Input.mousePosition = new Vector3(numbers[0], numbers[1]);
                return true;
            // The when clause covers both words; "press 1.0" passes as 1, while "press 0.5" fails
            // and shows the help.
            case "press" or "release" when numbers.Length == 1 && (numbers[0] == 0 || numbers[0] == 1):
                Input.PressMouse((int)numbers[0], words[0] == "press");
                return true;
            case "click" when words.Length == 2:
                return Click(words[1]);
            case "show" when words.Length == 1:
                Console.WriteLine(Status());
                return true;
            case "quit" when words.Length == 1:
                Application.Quit();
                return true;
        }
        return false;
    }

    // As a UI button's onClick does: calls the public method with no arguments on the scene's scripts.
    private static bool Click(string method)
    {
        // The lookup takes a public method with no parameters whose name matches exactly. ToList
        // runs the query before any call, so scripts that a call creates or destroys do not change
        // which targets are called.
        var targets = Object.FindObjectsOfType<MonoBehaviour>()
            .Select(script => (script, method: script.GetType().GetMethod(method, Type.EmptyTypes)))
            .Where(t => t.method != null && !t.method.IsStatic).ToList();
        foreach (var (script, m) in targets) m.Invoke(script, null);
        // Succeeds when at least one script had such a method; each one found is called.
        return targets.Count > 0;
    }

    public static string Status()
    {
        string status = "scene " + SceneManager.GetActiveScene().name;
        GameManager manager = Object.FindObjectsOfType<GameManager>().FirstOrDefault();
        PlayerController knight = Object.FindObjectsOfType<PlayerController>().FirstOrDefault();
        BossController boss = Object.FindObjectsOfType<BossController>().FirstOrDefault();
        // All three scripts are present only in the game scene; in the main menu the line holds
        // just the scene name and the open panels.
        if (manager != null && knight != null && boss != null)
        {
            status += $" | state {GameManager.getState()}"
                + $" | knight {knight.CurrentHealth}/{knight.maxHealth} at {(Vector2)knight.transform.position}, health bar {knight.healthBar.slider.value}, dash {knight.dashSlider.value:0.00}"
                + $" | boss {boss.CurrentHealth}/{boss.maxHealth} at {(Vector2)boss.transform.position}, health bar {boss.healthBar.slider.value}, volley {boss.currentVolley}/{boss.maxVolley}"
                + $", bullet {boss.bulletSlider.value:0.00}, big bullet {boss.bigBulletSlider.value:0.00}"
                + $" | cards [{string.Join(", ", manager.instantiatedUpgrades.Select(c => c.GetType().Name))}]"
                + $" | projectiles {Object.FindObjectsOfType<ProjectileBase>().Length}";
        }
        // Only panels active in the hierarchy are listed, so a panel under an inactive parent is
        // left out even if it is itself active.
        return status + $" | open [{string.Join(", ", Scenes.panels.Where(p => p.activeInHierarchy).Select(p => p.name))}]";
    }
}
