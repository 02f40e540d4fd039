/*
 * Tests the race scene by sending command lines through Partida and then reading the race
 * controller's fields and the Globale statics. Every test starts from Partida's reset: no saved
 * preferences, initial globals, and the Inicio screen loaded. The tests pin down the chosen car
 * body and mass, the ranges for sector times per track, the traffic light's count by seconds,
 * pausing, payouts, the buttons after a race, and when messages clear. Times are in simulated
 * seconds: each "wait 1" is 64 frames.
 */
using UnityEngine;
using Xunit;

public class JuegoTests : Partida
{
    /// <summary>
    /// Only valid while a race scene is loaded; otherwise the cast fails or gives null.
    /// </summary>
    static JuegoController Carrera => Escena<JuegoController>();

    [Theory]
    [InlineData(1, 1000f)]
    [InlineData(2, 1000f)]
    [InlineData(3, 800f)]
    [InlineData(4, 500f)]
    [InlineData(5, 400f)]
    [InlineData(6, 300f)]
    public void LaCarreraSePreparaConElCocheElegido(int coche, float masa)
    {
        // Leftover race flags are set before the load, so the test can check that starting a race
        // clears them.
        Juega("set coche_act " + coche, "set tramo3 true", "set juego_completado true", "load Game");
        GameObject[] cuerpos = { Carrera.coche1, Carrera.coche2, Carrera.coche3, Carrera.coche4, Carrera.coche5, Carrera.coche6 };
        for (int i = 0; i < 6; i++)
        {
            Assert.Equal(i + 1 == coche, cuerpos[i].activeInHierarchy);
        }
        Assert.Equal(masa, Carrera.cochecete.mass);
        Assert.False(Globale.tramo3 || Globale.juego_completado || Globale.carrera_iniciada);
        // With the default track 1, the first sector time falls between 50 and 55.
        Assert.InRange(Globale.tiempo_tramo[0], 50f, 55f);
        Assert.Equal(string.Empty, Carrera.diferencio.text);
    }

    [Fact]
    public void UnCocheFueraDe1a6DejaLosCuerposComoEstan()
    {
        // Car 7 activates no body, since bodies start inactive, and the mass keeps the Rigidbody
        // default of 1.
        Juega("set coche_act 7", "load Game");
        Assert.False(Carrera.coche1.activeInHierarchy);
        Assert.Equal(1f, Carrera.cochecete.mass);
    }

    /// <summary>
    /// Sector i must fall between rangos[2i] and rangos[2i+1]. For track 1, for example, sector 2
    /// lies between 80 and 90.
    /// </summary>
    [Theory]
    [InlineData(1, new float[] { 50, 55, 80, 90, 120, 135, 145, 170, 190, 200, 210, 250 })]
    [InlineData(2, new float[] { 43, 45, 82, 84, 118, 120, 154, 156, 185, 187, 217, 219 })]
    [InlineData(3, new float[] { 29, 31, 82, 84, 118, 120, 154, 156, 185, 187, 217, 219 })]
    [InlineData(0, new float[] { 30, 32, 65, 68, 100, 102, 133, 136, 165, 168, 203, 205 })]
    public void LosTiemposDeTramoCaenEnLosRangosDeLaPista(int pista, float[] rangos)
    {
        Juega("set pista_act " + pista, "load Game");
        for (int i = 0; i < 6; i++)
        {
            Assert.InRange(Globale.tiempo_tramo[i], rangos[2 * i], rangos[2 * i + 1]);
        }
    }

    [Fact]
    public void ElSemaforoCuentaHastaLaSalida()
    {
        // The light moves one step per second, through off, red, orange, green and empty. The race
        // only counts as started at empty, one second after green.
        Juega("load Game", "wait 1");
        Assert.Equal("sem_off", Carrera.semaforete.sprite.name);
        Juega("wait 1");
        Assert.Equal("sem_rojo", Carrera.semaforete.sprite.name);
        Assert.True(Carrera.fx_sem1.isPlaying);
        Juega("wait 1");
        Assert.Equal("sem_naranja", Carrera.semaforete.sprite.name);
        Juega("wait 1");
        Assert.Equal("sem_verde", Carrera.semaforete.sprite.name);
        Assert.False(Carrera.tapa_pedales.activeInHierarchy);
        Assert.False(Globale.carrera_iniciada);
        Juega("wait 1");
        Assert.Equal("sem_vacio", Carrera.semaforete.sprite.name);
        Assert.True(Globale.carrera_iniciada);
    }

    [Fact]
    public void SinSonidoElSemaforoNoPita()
    {
        Juega("set sonido false", "load Game", "wait 4");
        Assert.Equal("sem_verde", Carrera.semaforete.sprite.name);
        Assert.False(Carrera.fx_sem1.isPlaying || Carrera.fx_sem2.isPlaying);
    }

    [Fact]
    public void UnaPausaDetieneElSemaforo()
    {
        // Pausing at 1.5 seconds freezes the count, because scaled time stops, so ten frozen
        // seconds still show off. Another 0.5 seconds after resuming completes the two unpaused
        // seconds at which the light reaches red.
        Juega("load Game", "wait 1.5", "key Escape", "wait 10");
        Assert.Equal("sem_off", Carrera.semaforete.sprite.name);
        Juega("key Escape", "wait 0.5");
        Assert.Equal("sem_rojo", Carrera.semaforete.sprite.name);
    }

    [Fact]
    public void EscapePausaYReanuda()
    {
        Juega("load Game", "key Escape");
        Assert.True(Globale.juego_pausado);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Carrera.panel_pausa.activeInHierarchy);
        Juega("key Escape");
        Assert.False(Globale.juego_pausado);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Carrera.panel_pausa.activeInHierarchy);
    }

    [Fact]
    public void LaCarreraLibrePagaUnaVez()
    {
        PlayerPrefs.SetInt("dineroFull", 100);
        // Money goes from 100 to 350, so a free race pays 250. The test also expects the finish to
        // slow time to half speed.
        Juega("load Game", "set tiempoCarrera 1:23.45", "set juego_completado true", "wait 1");
        Assert.Equal("1:23.45", Carrera.tiempoFinish.text);
        Assert.Equal("1:23.45", Carrera.tiempoFinishTorneo.text);
        Assert.Equal(0.5f, Time.timeScale);
        Assert.True(Carrera.panel_finish.activeInHierarchy);
        Assert.Equal(350, PlayerPrefs.GetInt("dineroFull", 0));
    }

    [Fact]
    public void ElTorneoNoPaga()
    {
        Juega("set es_torneo true", "load Game", "set juego_completado true");
        Assert.True(Carrera.panel_finish_torneo.activeInHierarchy);
        Assert.False(Carrera.panel_finish.activeInHierarchy);
        Assert.Equal(0, PlayerPrefs.GetInt("dineroFull", 0));
    }

    [Fact]
    public void TrasLaCarreraSeReiniciaSaleOContinua()
    {
        // Restarting reloads the same race scene with a new controller and undoes the pause's
        // timeScale of 0. Clasificacion has no controller entry, so it opens empty.
        Juega("load Game2", "key Escape");
        JuegoController anterior = Carrera;
        Juega("click reinicia_juego");
        Assert.Equal("Game2", Nombre);
        Assert.NotSame(anterior, Carrera);
        Assert.Equal(1f, Time.timeScale);
        Juega("click exit");
        Assert.Equal("Inicio", Nombre);
        Juega("load Game", "click continua_torneo");
        Assert.Equal("Clasificacion", Nombre);
    }

    [Fact]
    public void LosMensajesSeBorranASuTiempo()
    {
        // The signal sprite clears between 1.4 and 1.5 seconds, and the difference text between
        // 2.9 and 3.0 seconds. Trim allows a blank text that is made of spaces.
        Juega("load Game", "set diferencio +1.2", "set dif_mostrado true", "set signal_mostrada true", "wait 1.4");
        Assert.Null(Carrera.signale.sprite);
        Juega("wait 0.1");
        Assert.Equal("sprite_vacio", Carrera.signale.sprite.name);
        Juega("wait 1.4");
        Assert.Equal("+1.2", Carrera.diferencio.text);
        Juega("wait 0.1");
        Assert.Equal(string.Empty, Carrera.diferencio.text.Trim());
        Juega("click muesta_humo");
        Assert.True(Carrera.humo.isPlaying);
        Juega("click oculta_humo");
        Assert.False(Carrera.humo.isPlaying);
    }
}
