/*
 * Runs one race scene. It shows the body for the chosen car number and sets the rigidbody mass to
 * match, resets the shared race state in Globale, fills six random reference times for the current
 * track, and plays a start-light sequence that keeps the pedal cover up until green. Each frame it
 * clears the difference text or signal sprite some time after other code raises their shown flags,
 * toggles pause on Escape, and shows the finish panel once Globale reports the race complete. A
 * finished free race adds 250 to the saved money once per scene load, and a finished tournament
 * race shows its own panel, which leads to the Clasificacion scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.UI;

public class JuegoController : MonoBehaviour
{
    public ParticleSystem humo;
    public Text diferencio;
    public Image semaforete;
    public Image signale;
    public Sprite sprite_vacio;

    public Sprite sem_rojo;
    public Sprite sem_naranja;
    public Sprite sem_verde;
    public Sprite sem_vacio;
    public Sprite sem_off;
    public GameObject tapa_pedales;
    public GameObject panel_pausa;
    public GameObject panel_finish;
    public GameObject panel_finish_torneo;

    public GameObject coche1;
    public GameObject coche2;
    public GameObject coche3;
    public GameObject coche4;
    public GameObject coche5;
    public GameObject coche6;
    public Rigidbody cochecete;

    public Text tiempoCarrera;
    public Text tiempoFinish;
    public Text tiempoFinishTorneo;

    int moneyActual;
    public AudioSource fx_sem1;
    public AudioSource fx_sem2;
    bool es_primera_pasada = true;

    // Use this for initialization
    void Start()
    {
        // Money is read once here and written back only in finaliza_juego, so the award is added
        // to the value loaded when the scene started.
        moneyActual = PlayerPrefs.GetInt("dineroFull", 0);
        // Time scale carries over across scene loads, and pause and finish leave it at 0 or 0.5,
        // so it is set back to normal here.
        Time.timeScale = 1f;
        inicia_cuerpo();
        humo.GetComponent<ParticleSystem>();

        // The section flags, race time, pause flag and completion flag are static Globale fields
        // that outlast the scene, so a restart must clear them or the previous race's state would
        // carry over.
        Globale.tramo1 = false;
        Globale.tramo2 = false;
        Globale.tramo3 = false;
        Globale.tramo4 = false;
        Globale.tramo5 = false;
        Globale.tiempoCarrera = 0f;
        Globale.juego_pausado = false;
        Globale.juego_completado = false;
        inicia_tiempo_tramos();

        diferencio.text = string.Empty;

        inicia_semaforo();
    }

    void inicia_cuerpo()
    {
        // A car number outside 1 to 6 matches no case, which leaves every body as the scene has it
        // and the mass unchanged.
        switch (Globale.coche_act)
        {
            case 1:
                desactiva_todos_cuerpos();
                coche1.SetActive(true);
                cochecete.mass = 1000f;
                break;
            case 2:
                desactiva_todos_cuerpos();
                coche2.SetActive(true);
                cochecete.mass = 1000f;
                break;
            case 3:
                desactiva_todos_cuerpos();
                coche3.SetActive(true);
                cochecete.mass = 800f;
                break;
            case 4:
                desactiva_todos_cuerpos();
                coche4.SetActive(true);
                cochecete.mass = 500f;
                break;
            case 5:
                desactiva_todos_cuerpos();
                coche5.SetActive(true);
                cochecete.mass = 400f;
                break;
            case 6:
                desactiva_todos_cuerpos();
                coche6.SetActive(true);
                cochecete.mass = 300f;
                break;
        }
    }

    void desactiva_todos_cuerpos()
    {
        coche1.SetActive(false);
        coche2.SetActive(false);
        coche3.SetActive(false);
        coche4.SetActive(false);
        coche5.SetActive(false);
        coche6.SetActive(false);
    }

    /// <summary>
    /// Stopping first makes a clip that is still playing restart from the beginning, so both
    /// fx_sem1 beeps are heard in full. Nothing plays when sound is off.
    /// </summary>
    void reproduce_sonido(AudioSource soni)
    {
        if (Globale.sonido)
        {
            if (soni.isPlaying)
            {
                soni.Stop();
            }
            soni.Play();
        }
    }

    /**** CONTROL DE SEMAFORO ****/
    void inicia_semaforo()
    {
        // Cleared here and set again only at the end of cambia_semaforo, five scaled seconds
        // later.
        Globale.carrera_iniciada = false;
        tapa_pedales.SetActive(true);
        StartCoroutine(cambia_semaforo());
    }

    /// <summary>
    /// Timeline in scaled seconds: the light turns off at 1 s, red with a beep at 2 s, amber with a
    /// beep at 3 s, and green with the second sound at 4 s, when the pedal cover is removed. At 5 s
    /// the light is blanked and the race is flagged as started, so the pedals work one second
    /// before carrera_iniciada becomes true.
    /// </summary>
    IEnumerator cambia_semaforo()
    {
        yield return new WaitForSeconds(1f);
        semaforete.sprite = sem_off;
        yield return new WaitForSeconds(1f);
        reproduce_sonido(fx_sem1);
        semaforete.sprite = sem_rojo;
        yield return new WaitForSeconds(1f);
        reproduce_sonido(fx_sem1);
        semaforete.sprite = sem_naranja;
        yield return new WaitForSeconds(1f);
        reproduce_sonido(fx_sem2);
        semaforete.sprite = sem_verde;
        tapa_pedales.SetActive(false);
        yield return new WaitForSeconds(1f);
        semaforete.sprite = sem_vacio;
        Globale.carrera_iniciada = true;
    }

    // Update is called once per frame
    void Update()
    {
        // Each flag is reset at once so that one raise starts only one clearing coroutine. If the
        // flag is raised again before the earlier wait ends, the earlier coroutine can clear the
        // newer text early.
        if (Globale.dif_mostrado)
        {
            Globale.dif_mostrado = false;
            Wait(3f);
        }
        if (Globale.signal_mostrada)
        {
            Globale.signal_mostrada = false;
            WaitSignal(1.5f);
        }
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (!Globale.juego_pausado)
            {
                pausa_juego();
            }
            else
            {
                restaura_juego();
            }
        }

        // juego_completado stays set, so finaliza_juego runs every frame after completion, and
        // es_primera_pasada limits the money award to a single time.
        if (Globale.juego_completado)
        {
            finaliza_juego();
        }
    }

    public void Wait(float seconds)
    {
        StartCoroutine(_wait(seconds));
    }

    IEnumerator _wait(float time)
    {
        yield return new WaitForSeconds(time);
        diferencio.text = " ";
    }

    public void WaitSignal(float seconds)
    {
        StartCoroutine(_waitSignal(seconds));
    }

    IEnumerator _waitSignal(float time)
    {
        yield return new WaitForSeconds(time);
        signale.sprite = sprite_vacio;
    }

    public void muesta_humo()
    {
        humo.Play();
    }

    public void oculta_humo()
    {
        humo.Stop();
    }

    public void pausa_juego()
    {
        Globale.juego_pausado = true;
        // A time scale of zero stops physics and every scaled wait, including the start-light and
        // clearing coroutines, until restaura_juego sets it back to 1.
        Time.timeScale = 0f; //para el juego
        panel_pausa.SetActive(true);
    }

    public void restaura_juego()
    {
        Globale.juego_pausado = false;
        Time.timeScale = 1f; //restaura el juego
        panel_pausa.SetActive(false);
    }

    public void finaliza_juego()
    {
        // Marking the game as paused means Escape calls restaura_juego instead of pausa_juego
        // after the finish.
        Globale.juego_pausado = true;
        Time.timeScale = 0.5f; //juego a media marcha
        // Copies the shown race time into both finish panels, because which one appears depends on
        // the mode.
        tiempoFinish.text = tiempoCarrera.text;
        tiempoFinishTorneo.text = tiempoCarrera.text;
        if (Globale.es_torneo)
        {
            panel_finish_torneo.SetActive(true);
        }
        else
        {
            if (es_primera_pasada)
            {
                es_primera_pasada = false;
                moneyActual = moneyActual + 250;
                PlayerPrefs.SetInt("dineroFull", moneyActual);
            }
            panel_finish.SetActive(true);
        }
    }

    public void reinicia_juego()
    {
        Time.timeScale = 1f; //restaura el juego
        // Reloading the active scene by name restarts the same track, and Start then resets the
        // Globale race state again.
        SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().name);
    }

    public void exit()
    {
        Time.timeScale = 1f; //restaura el juego
        SceneManager.LoadSceneAsync("Inicio");
    }

    public void continua_torneo()
    {
        Time.timeScale = 1f; //restaura el juego
        SceneManager.LoadSceneAsync("Clasificacion");
    }

    void inicia_tiempo_tramos()
    {
        // Genera 6 tipos los tiempos ajustada a la pista y desviacion +-
        Globale.tiempo_tramo[0] = genera_tiempo(1);
        Globale.tiempo_tramo[1] = genera_tiempo(2);
        Globale.tiempo_tramo[2] = genera_tiempo(3);
        Globale.tiempo_tramo[3] = genera_tiempo(4);
        Globale.tiempo_tramo[4] = genera_tiempo(5);
        Globale.tiempo_tramo[5] = genera_tiempo(6);
    }

    /// <summary>
    /// Returns a random float within the range for the current track and section. Any track number
    /// other than 1 to 3 uses the last table, and a section outside 1 to 6 returns 0. In every
    /// table the ranges rise with the section without overlapping, so the six times always
    /// increase. For example, track 2 section 3 gives a value from 118 to 120, and section 4 gives
    /// one from 154 to 156.
    /// </summary>
    float genera_tiempo(int tramo)
    {
        float val = 0;
        if (Globale.pista_act == 1)
        {
            switch (tramo)
            {
                case 1:
                    val = Random.Range(50f, 55f);
                    break;
                case 2:
                    val = Random.Range(80f, 90f);
                    break;
                case 3:
                    val = Random.Range(120f, 135f);
                    break;
                case 4:
                    val = Random.Range(145f, 170f);
                    break;
                case 5:
                    val = Random.Range(190f, 200f);
                    break;
                case 6:
                    val = Random.Range(210f, 250f);
                    break;
            }
        }
        else if (Globale.pista_act == 2)
        {
            switch (tramo)
            {
                case 1:
                    val = Random.Range(43f, 45f);
                    break;
                case 2:
                    val = Random.Range(82f, 84f);
                    break;
                case 3:
                    val = Random.Range(118f, 120f);
                    break;
                case 4:
                    val = Random.Range(154f, 156f);
                    break;
                case 5:
                    val = Random.Range(185f, 187f);
                    break;
                case 6:
                    val = Random.Range(217f, 219f);
                    break;
            }
        }
        else if(Globale.pista_act == 3)
        {
            switch (tramo)
            {
                case 1:
                    val = Random.Range(29f, 31f);
                    break;
                case 2:
                    val = Random.Range(82f, 84f);
                    break;
                case 3:
                    val = Random.Range(118f, 120f);
                    break;
                case 4:
                    val = Random.Range(154f, 156f);
                    break;
                case 5:
                    val = Random.Range(185f, 187f);
                    break;
                case 6:
                    val = Random.Range(217f, 219f);
                    break;
            }
        }
        else
        {
            switch (tramo)
            {
                case 1:
                    val = Random.Range(30f, 32f);
                    break;
                case 2:
                    val = Random.Range(65f, 68f);
                    break;
                case 3:
                    val = Random.Range(100f, 102f);
                    break;
                case 4:
                    val = Random.Range(133f, 136f);
                    break;
                case 5:
                    val = Random.Range(165f, 168f);
                    break;
                case 6:
                    val = Random.Range(203f, 205f);
                    break;
            }
        }
        return val;
    }
}
