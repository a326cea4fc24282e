// The start: it does the engine's part on the engine stand-in. It registers the levels, starts the
// music and loads the first level, then reads mouse commands from standard input, one a line, in
// world units: "click X Y", "drag X1 Y1 X2 Y2", "wait SECONDS". After each it prints what is on
// screen.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Level.Register();
        MusicSingleton.Create();
        MusicSingleton.Instance.PlayMusic("Theme1");
        Application.LoadLevel(Level.First);
        Engine.Step();
        Engine.Step();
        Print();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            float[] numbers = words.Skip(1).Select(word => float.Parse(word, CultureInfo.InvariantCulture)).ToArray();
            Console.WriteLine("> " + line);
            if (words[0] == "click" && numbers.Length == 2)
            {
                Mouse.Click(numbers[0], numbers[1]);
            }
            else if (words[0] == "drag" && numbers.Length == 4)
            {
                Mouse.Drag(numbers[0], numbers[1], numbers[2], numbers[3]);
            }
            else if (words[0] == "wait" && numbers.Length == 1)
            {
                Engine.Run(numbers[0]);
            }
            else
            {
                Console.WriteLine("commands: click X Y, drag X1 Y1 X2 Y2, wait SECONDS");
            }
            Print();
        }
    }

    /// <summary>The camera, then each active object with a shown renderer or an animator.</summary>
    private static void Print()
    {
        Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0:F1}s camera at {1}, music {2}",
            Time.time, (Vector2)Camera.main.transform.position, MusicSingleton.Instance.GetComponent<AudioSource>().clip.name));
        foreach (GameObject gameObject in Engine.Objects.Where(gameObject => gameObject.activeInHierarchy))
        {
            Renderer renderer = gameObject.GetComponent<Renderer>();
            Animator animator = gameObject.GetComponent<Animator>();
            SpriteRenderer sprite = renderer as SpriteRenderer;
            MeshFilter mesh = gameObject.GetComponent<MeshFilter>();
            if ((renderer == null || !renderer.enabled) && animator == null)
            {
                continue;
            }
            StringBuilder text = new StringBuilder(string.Format(CultureInfo.InvariantCulture, "  {0} at {1} turned {2:F0}",
                gameObject.name, (Vector2)gameObject.transform.position, gameObject.transform.eulerAngles.z));
            if (animator != null && animator.state != null)
            {
                text.Append(" playing " + animator.state);
            }
            if (sprite != null && sprite.sprite != null)
            {
                text.Append(" sprite " + sprite.sprite.name);
            }
            if (sprite != null && sprite.color.a < 1)
            {
                text.AppendFormat(CultureInfo.InvariantCulture, " alpha {0:F2}", sprite.color.a);
            }
            if (mesh != null && mesh.mesh.vertices.Length > 0)
            {
                Vector3 eye = mesh.mesh.vertices[0];
                text.AppendFormat(CultureInfo.InvariantCulture, " seeing {0:F1} far", mesh.mesh.vertices.Max(point => (point - eye).magnitude));
            }
            Console.WriteLine(text);
        }
    }
}

/// <summary>Moves the mouse to world points and presses it, a frame a step.</summary>
public static class Mouse
{
    public static void Click(float x, float y)
    {
        Press(x, y);
        Release();
    }

    /// <summary>Presses at the first point and lets go at the second, over eight frames.</summary>
    public static void Drag(float x1, float y1, float x2, float y2)
    {
        Press(x1, y1);
        for (int i = 1; i <= 8; i++)
        {
            PointAt(x1 + (x2 - x1) * i / 8, y1 + (y2 - y1) * i / 8);
            Engine.Step();
        }
        Release();
    }

    public static void Press(float x, float y)
    {
        PointAt(x, y);
        Input.mouseHeld = true;
        Engine.Step();
    }

    public static void Release()
    {
        Input.mouseHeld = false;
        Engine.Step();
    }

    public static void PointAt(float x, float y)
    {
        Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
    }
}
