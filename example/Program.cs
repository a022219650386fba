/*
 * Registers the two scenes, loads the menu and runs one frame so its scripts wake before the first
 * print. Then wait and touch run a count of frames, with the finger up or held at a screen x. Play
 * and restart press the menu's or the game's button and then run two frames. A blank or unknown
 * line, or a button that is not on screen, only prints a refusal. Show reads everything it prints
 * from the live objects of the active scene.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

/// <summary>
/// The start: plays the engine's part that the scenes and the phone would. Touches come from standard
/// input, one command a line; after each line the screen is printed.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Engine.LoadScene(0);
        Engine.Frame();
        Show();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string command = words.FirstOrDefault();
            GameManager game = Object.FindObjectOfType<GameManager>();
            MenuManager menu = Object.FindObjectOfType<MenuManager>();
            if (command == "wait" || command == "touch")
            {
                // A touch line is touch X N and a wait line is wait N, and the count is always the
                // last word: touch 540 5 holds the finger at x 540 for five frames, and a count of
                // 0 or less runs none.
                float? finger = command == "touch" ? float.Parse(words[1]) : null;
                for (int i = int.Parse(words.Last()); i > 0; i--)
                {
                    Engine.Frame(finger);
                }
            }
            else if (command == "play" && menu != null)
            {
                menu.LoadScene();
                Press();
            }
            else if (command == "restart" && game != null && (game.deadCanvas.activeSelf || game.successCanvas.activeSelf))
            {
                game.RestartGame();
                Press();
            }
            else
            {
                Console.WriteLine("there is no such button or command here: " + line);
            }
            Show();
        }
    }

    // A button's frame, in which the scene it asks for loads, then the new scene's first frame.
    private static void Press()
    {
        Engine.Frame();
        Engine.Frame();
    }

    private static void Show()
    {
        // Build index 0 is the menu, since Scenes.Register adds it first.
        if (SceneManager.GetActiveScene().buildIndex == 0)
        {
            Console.WriteLine("menu | level " + Object.FindObjectOfType<MenuManager>().levelText.text);
            return;
        }
        GameManager game = Object.FindObjectOfType<GameManager>();
        PlayerControllerV2 rider = Object.FindObjectOfType<PlayerControllerV2>();
        float z = rider.transform.position.z;
        string screen = game.deadCanvas.activeSelf ? "dead" : game.successCanvas.activeSelf ? "success, kills " + game.killedText.text : "in game";
        Vector3 aim = rider.firePoint.forward;
        GameObject indicator = rider.GetComponent<TargetFinder>().targetIndicator;
        // The indicator counts as shown only while its sprite's alpha is above zero.
        string target = indicator.GetComponent<SpriteRenderer>().color.a > 0 ? "at x " + indicator.transform.position.x.ToString("0.0") + " z " + indicator.transform.position.z.ToString("0.0") : "hidden";
        // Aim is the fire point's heading in degrees from +z toward +x: a forward of (1, 0, 1)
        // gives Atan2(1, 1), printed as 45°.
        Console.WriteLine("game | " + screen + " | distance " + game.distanceText.text + " | slider " + game.levelCompleteSlider.value.ToString("0.0") + " of " + game.levelCompleteSlider.maxValue
            + " | rider z " + z.ToString("0.0") + " aim " + (Math.Atan2(aim.x, aim.z) * 180 / Math.PI).ToString("0") + "° | camera z " + Object.FindObjectOfType<CameraController>().transform.position.z.ToString("0.0") + " | " + GUI.label);
        // Gap along z from the rider, negative once behind it; hp appears only for objects with a
        // Health component.
        string Ahead(Component c) => (c.GetComponent<Health>() == null ? "" : c.GetComponent<Health>().health + " hp ") + (c.transform.position.z - z).ToString("0.0") + " ahead";
        Console.WriteLine("  enemies " + string.Join(", ", Object.FindObjectsOfType<EnemyAI>().Select(Ahead))
            + " | boss " + string.Join(", ", Object.FindObjectsOfType<EnemyBoss>().Select(Ahead))
            + " | boosters " + string.Join(", ", Object.FindObjectsOfType<Booster>().Select(Ahead))
            + " | bullets " + Object.FindObjectsOfType<Bullet>().Length + " | target " + target);
    }
}
