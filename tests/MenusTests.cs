/*
 * Tests the menu scenes by sending command lines and checking the active scene name, the saved
 * preferences and the Globale statics. Partida's reset deletes the preferences file first, so each
 * test's own SetInt or SetString calls are the only saved values. Settings are read when Inicio
 * loads, which is why some tests load it again after saving. The cases cover the main menu's
 * buttons, editing the three-letter name, choosing a track with its loading delay, and Escape
 * going back.
 */
using UnityEngine;
using Xunit;

public class MenusTests : Partida
{
    [Fact]
    public void InicioLeeLosAjustesYAbreElMenu()
    {
        // With no saved preferences, all three settings come out on.
        Assert.True(Globale.sonido && Globale.vibracion && Globale.copiloto);
        Juega("click pulsoStart");
        Assert.Equal("MenuPrincipal", Nombre);
    }

    [Fact]
    public void UnAjusteGuardadoDistintoDe1LoApaga()
    {
        // Only a saved 1 turns a setting on: 0 and 2 both turn it off.
        PlayerPrefs.SetInt("sonido", 1);
        PlayerPrefs.SetInt("vibracion", 0);
        PlayerPrefs.SetInt("copiloto", 2);
        Juega("load Inicio");
        Assert.True(Globale.sonido);
        Assert.False(Globale.vibracion || Globale.copiloto);
    }

    [Fact]
    public void MenuPrincipalAbreCadaEscena()
    {
        // A saved sonido of 0 mutes the listener once the main menu opens.
        PlayerPrefs.SetInt("sonido", 0);
        Juega("load Inicio", "click pulsoStart");
        Assert.Equal(0f, AudioListener.volume);
        Juega("click pulsoTournament");
        Assert.True(Globale.es_torneo);
        Assert.Equal("InsertarNombre", Nombre);
        Juega("load MenuPrincipal", "click pulsoFreeRace");
        Assert.False(Globale.es_torneo);
        Assert.Equal("SeleccionarCoche", Nombre);
        Juega("load MenuPrincipal", "click pulsoSettings");
        Assert.Equal("Settings", Nombre);
        Juega("load MenuPrincipal", "click pulsoControls");
        Assert.Equal("Controles", Nombre);
        // The music object is taken before Escape, because the test expects Escape from the main
        // menu to return to Inicio with that object gone.
        GameObject musica = GameObject.FindGameObjectWithTag("Musica");
        Juega("load MenuPrincipal", "key Escape");
        Assert.False(musica.activeInHierarchy);
        Assert.Equal("Inicio", Nombre);
    }

    [Fact]
    public void InsertarNombreCambiaYGuardaElNombre()
    {
        Juega("load InsertarNombre");
        InsertarNombreController nombre = Escena<InsertarNombreController>();
        Assert.Equal("AAA", nombre.txt_letra1.text + nombre.txt_letra2.text + nombre.txt_letra3.text);
        // Letter 1 goes up from A to B, letter 2 goes down from A to Z, and letter 3 stays A,
        // which gives "BZA". The next visit loads it back.
        Juega("click OnUpLetra 1", "click OnDownLetra 2", "click OnDonep");
        Assert.Equal("BZA", PlayerPrefs.GetString("nombre_guardado", ""));
        Assert.Equal("SeleccionarCoche", Nombre);
        Juega("load InsertarNombre");
        Assert.Equal("B", Escena<InsertarNombreController>().txt_letra1.text);
        Juega("click OnBack");
        Assert.Equal("MenuPrincipal", Nombre);
        Juega("load InsertarNombre", "key Escape");
        Assert.Equal("MenuPrincipal", Nombre);
    }

    [Fact]
    public void LasLetrasDanLaVueltaYUnaPosicionFueraNoHaceNada()
    {
        PlayerPrefs.SetString("nombre_guardado", "ZZZ");
        // Up from Z wraps to A and down from A wraps to Z, while positions 0 and 4 change nothing.
        Juega("load InsertarNombre", "click OnUpLetra 1", "click OnUpLetra 2", "click OnUpLetra 3");
        InsertarNombreController nombre = Escena<InsertarNombreController>();
        Assert.Equal("AAA", nombre.txt_letra1.text + nombre.txt_letra2.text + nombre.txt_letra3.text);
        Juega("click OnDownLetra 1", "click OnDownLetra 2", "click OnDownLetra 3", "click OnUpLetra 0", "click OnDownLetra 4");
        Assert.Equal("ZZZ", nombre.txt_letra1.text + nombre.txt_letra2.text + nombre.txt_letra3.text);
    }

    [Fact]
    public void SeleccionarCircuitoCargaLaCarrera()
    {
        PlayerPrefs.SetInt("dineroFull", 500);
        Juega("set pista_act 2", "load SeleccionarCircuito");
        SeleccionarCircuitoController circuito = Escena<SeleccionarCircuitoController>();
        Assert.Equal("500", circuito.dinerito.text);
        Assert.Equal("circuito2", circuito.ImgCircuito.sprite.name);
        // Moving right from track 2 gives track 3, which loads Game3. The music is dropped and the
        // loading panel is shown at once, but the scene only changes between 3.9 and 4.0 seconds.
        Juega("click OnDer", "click OnDone");
        Assert.Null(GameObject.FindGameObjectWithTag("Musica"));
        Assert.Equal(3, Globale.pista_act);
        Assert.True(circuito.loading.activeInHierarchy);
        Juega("wait 3.9");
        Assert.Equal("SeleccionarCircuito", Nombre);
        Juega("wait 0.1");
        Assert.Equal("Game3", Nombre);
        Juega("load SeleccionarCircuito", "click OnBack");
        Assert.Equal("MenuPrincipal", Nombre);
        Juega("load SeleccionarCircuito", "key Escape");
        Assert.Equal("MenuPrincipal", Nombre);
    }

    [Fact]
    public void LosCircuitosDanLaVuelta()
    {
        // Track 1 to the left wraps to 3, and 3 to the right wraps to 1.
        Juega("load SeleccionarCircuito", "click OnIzq");
        SeleccionarCircuitoController circuito = Escena<SeleccionarCircuitoController>();
        Assert.Equal("circuito3", circuito.ImgCircuito.sprite.name);
        Juega("click OnDer");
        Assert.Equal("circuito1", circuito.ImgCircuito.sprite.name);
    }

    [Fact]
    public void EscapeNoSaleMientrasCarga()
    {
        // Escape is ignored while loading, and the default track 1 loads Game.
        Juega("load SeleccionarCircuito", "click OnDone", "key Escape");
        Assert.Equal("SeleccionarCircuito", Nombre);
        Juega("wait 4");
        Assert.Equal("Game", Nombre);
    }
}
