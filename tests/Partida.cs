using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays the game from the start screen, as the start does, from clean saved
/// preferences and state.
/// </summary>
public abstract class Partida
{
    static readonly FieldInfo[] globales = typeof(Globale).GetFields();
    static readonly object[] iniciales = Array.ConvertAll(globales, campo => campo.GetValue(null));

    protected Partida()
    {
        File.Delete(PlayerPrefs.FileName);
        for (int i = 0; i < globales.Length; i++)
        {
            globales[i].SetValue(null, iniciales[i]);
        }
        Time.timeScale = 1f;
        Arranque.Inicia();
    }

    protected static void Juega(params string[] lineas)
    {
        foreach (string linea in lineas)
        {
            Arranque.Ejecuta(linea);
        }
    }

    protected static T Escena<T>() => (T)(object)Arranque.controlador;

    protected static string Nombre => SceneManager.GetActiveScene().name;
}
