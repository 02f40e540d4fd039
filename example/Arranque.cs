/*
 * Plays the game without a window, driven by text commands. Main or a test calls Inicia, which
 * hooks ConstruyeEscena into Engine.BuildScene and loads Inicio. Each later line goes through
 * Ejecuta, which acts on the current controller, on Globale or on the engine, runs frames, and
 * then has Muestra print what changed. Two static fields carry state between commands: controlador
 * is replaced on every scene build, and pantalla keeps the last printed snapshot. Inicia must run
 * before any Ejecuta, or a loaded scene gets no controller.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine player's part. It opens "Inicio", builds each scene that the game
/// loads, and plays typed commands, one a line, in frames of simulated time.
/// </summary>
public static class Arranque
{
    /// <summary>
    /// Scene name to controller type. The three race scenes share one controller type, and a scene
    /// missing here is built with no controller at all.
    /// </summary>
    static readonly Dictionary<string, Type> controladores = new Dictionary<string, Type>
    {
        { "Inicio", typeof(InicioController) },
        { "MenuPrincipal", typeof(MenuPrincipalController) },
        { "InsertarNombre", typeof(InsertarNombreController) },
        { "SeleccionarCircuito", typeof(SeleccionarCircuitoController) },
        { "Game", typeof(JuegoController) },
        { "Game2", typeof(JuegoController) },
        { "Game3", typeof(JuegoController) },
    };

    /// <summary>
    /// The current scene's controller, or null when the scene has none. Commands reflect over it,
    /// and tests read it through Escena&lt;T&gt;.
    /// </summary>
    public static MonoBehaviour controlador;
    /// <summary>
    /// The snapshot printed after the previous command. It starts empty, so the first print lists
    /// every entry.
    /// </summary>
    static Dictionary<string, string> pantalla = new Dictionary<string, string>();

    public static void Main()
    {
        Inicia();
        string linea;
        while ((linea = Console.ReadLine()) != null)
        {
            Ejecuta(linea);
        }
    }

    public static void Inicia()
    {
        // The hook must be set before this load, since Engine.Frame calls it when it switches
        // scenes.
        Engine.BuildScene = ConstruyeEscena;
        Ejecuta("load Inicio");
    }

    /// <summary>
    /// Builds a scene as its scene file would: the controller, and an object of its own for each
    /// public field. A scene whose script is not in the project opens empty.
    /// </summary>
    static void ConstruyeEscena(string escena)
    {
        // Cleared first so that a scene with no controller leaves null, and click and set report a
        // missing name instead of reaching the previous scene's controller.
        controlador = null;
        // The tag check keeps one music object across visits: after the first visit,
        // DontDestroyOnLoad lets it survive loads, so returning to Inicio finds it and makes no
        // second one.
        if (escena == "Inicio" && GameObject.FindGameObjectWithTag("Musica") == null)
        {
            GameObject musica = new GameObject("Musica") { tag = "Musica" };
            musica.AddComponent<AudioSource>().Play();
            UnityEngine.Object.DontDestroyOnLoad(musica);
        }
        if (!controladores.TryGetValue(escena, out Type tipo))
        {
            return;
        }
        controlador = (MonoBehaviour)new GameObject(escena).AddComponent(tipo);
        // Each public field gets its own object, which stands in for what the scene file would
        // link.
        foreach (FieldInfo campo in tipo.GetFields())
        {
            if (campo.FieldType == typeof(GameObject))
            {
                GameObject obj = new GameObject(campo.Name);
                // GameObject fields start inactive, so a panel shows as inactive until the
                // controller turns it on.
                obj.SetActive(false);
                campo.SetValue(controlador, obj);
            }
            else if (campo.FieldType == typeof(Sprite))
            {
                // The sprite is named after its field, so Muestra and the tests can tell which
                // sprite an Image holds, such as sem_rojo.
                campo.SetValue(controlador, new Sprite { name = campo.Name });
            }
            else
            {
                // Any other field type must be a Component type such as Text, Image, AudioSource
                // or Rigidbody.
                campo.SetValue(controlador, new GameObject(campo.Name).AddComponent(campo.FieldType));
            }
        }
    }

    /// <summary>
    /// Runs one command, then frames until what it started, a scene load included, has shown.
    /// </summary>
    public static void Ejecuta(string linea)
    {
        // At most three parts, so the value keeps its spaces: "set diferencio a b" sets the text
        // to "a b". A blank line gives no parts and falls to the unknown-command case.
        string[] partes = linea.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        // One frame by default, so the controller's Update sees the change before the print.
        int frames = 1;
        try
        {
            switch (partes.Length > 0 ? partes[0] : string.Empty)
            {
                case "click":
                    MethodInfo metodo = controlador?.GetType().GetMethod(partes[1]);
                    if (metodo == null)
                    {
                        Console.WriteLine("no such button here: " + partes[1]);
                        return;
                    }
                    ParameterInfo[] parametros = metodo.GetParameters();
                    // A one-parameter method gets the third word converted with the invariant
                    // culture, so "click OnUpLetra 1" passes the int 1.
                    metodo.Invoke(controlador, parametros.Length == 0 ? null
                        : new[] { Convert.ChangeType(partes[2], parametros[0].ParameterType, CultureInfo.InvariantCulture) });
                    break;
                case "key":
                    Engine.ReleaseKey(Enum.Parse<KeyCode>(partes[1]));
                    break;
                case "wait":
                    // Seconds become frames at 64 per second: "wait 1.5" gives 96 frames and "wait
                    // 0.1" gives 6. These are frames, not scaled time, so while timeScale is 0
                    // they pass without advancing coroutines.
                    frames = (int)Math.Round(float.Parse(partes[1], CultureInfo.InvariantCulture) / Engine.FrameTime);
                    break;
                case "set":
                    FieldInfo global = typeof(Globale).GetField(partes[1]);
                    // A Text field of the controller wins over a Globale field of the same name.
                    // With no value, the text is cleared.
                    if (controlador?.GetType().GetField(partes[1])?.GetValue(controlador) is Text texto)
                    {
                        texto.text = partes.Length > 2 ? partes[2] : string.Empty;
                    }
                    else if (global != null)
                    {
                        global.SetValue(null, Convert.ChangeType(partes[2], global.FieldType, CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        Console.WriteLine("no such name: " + partes[1]);
                        return;
                    }
                    break;
                case "load":
                    // This only queues the load; the frame loop below finishes it.
                    SceneManager.LoadScene(partes[1]);
                    break;
                default:
                    Console.WriteLine("unknown command: " + linea);
                    return;
            }
        }
        catch (Exception e)
        {
            // Invoke wraps errors thrown inside the called method, so the inner message is shown.
            // Returning here runs no frames and prints no screen.
            Console.WriteLine("cannot do '" + linea + "': " + (e.InnerException ?? e).Message);
            return;
        }
        // The loop runs at least the asked frames and keeps going while a load is pending. A load
        // that a click or a coroutine starts in the last frame therefore completes, and the new
        // controller's Start runs, before the print.
        for (int i = 0; i < frames || Engine.SceneLoading; i++)
        {
            Engine.Frame();
        }
        Muestra();
    }

    /// <summary>
    /// Prints the active scene and what changed on the screen since the last command.
    /// </summary>
    static void Muestra()
    {
        Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
        Dictionary<string, string> ahora = new Dictionary<string, string>
        {
            { "Musica", GameObject.FindGameObjectWithTag("Musica") == null ? "none" : "playing" },
            { "Time.timeScale", Time.timeScale.ToString(CultureInfo.InvariantCulture) },
            { "AudioListener.volume", AudioListener.volume.ToString(CultureInfo.InvariantCulture) },
        };
        // With no controller, only the three fixed entries are shown.
        foreach (FieldInfo campo in controlador?.GetType().GetFields() ?? new FieldInfo[0])
        {
            // Field types not listed give null and are left out of the snapshot.
            string valor = campo.GetValue(controlador) switch
            {
                Text t => "text \"" + t.text + "\"",
                Image i => "sprite " + (i.sprite?.name ?? "none"),
                GameObject g => g.activeInHierarchy ? "active" : "inactive",
                AudioSource a => a.isPlaying ? "playing" : "stopped",
                ParticleSystem p => p.isPlaying ? "playing" : "stopped",
                Rigidbody r => "mass " + r.mass.ToString(CultureInfo.InvariantCulture),
                _ => null,
            };
            if (valor != null)
            {
                ahora[campo.Name] = valor;
            }
        }
        foreach (KeyValuePair<string, string> dato in ahora)
        {
            // Only new or changed entries print. An entry that disappears, such as a field of the
            // previous scene, prints nothing.
            if (!pantalla.TryGetValue(dato.Key, out string antes) || antes != dato.Value)
            {
                Console.WriteLine("  " + dato.Key + ": " + dato.Value);
            }
        }
        pantalla = ahora;
    }
}
