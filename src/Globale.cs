/// <summary>
/// Shared game state. The fields are static so that they outlive scene loads: the menus set them
/// and the race reads them.
/// </summary>
public class Globale
{
    // Settings read by InicioController from the stored preferences
    public static bool sonido;
    public static bool vibracion;
    public static bool copiloto;

    // Menu choices
    public static bool es_torneo;
    public static int coche_act = 1;
    public static int pista_act = 1;

    // Race state, cleared by JuegoController on every race start
    public static bool carrera_iniciada;
    public static bool juego_pausado;
    public static bool juego_completado;
    public static bool dif_mostrado;
    public static bool signal_mostrada;
    public static bool tramo1;
    public static bool tramo2;
    public static bool tramo3;
    public static bool tramo4;
    public static bool tramo5;
    public static float tiempoCarrera;
    public static float[] tiempo_tramo = new float[6];
}
