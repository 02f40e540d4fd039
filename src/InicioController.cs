/*
 * Loads the saved sound, vibration and copilot settings from PlayerPrefs into the static Globale
 * flags, with each one on when nothing is stored, and loads the main menu when the start button
 * handler runs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class InicioController : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
        // Only a stored 1 counts as on, so any other stored integer turns the setting off.
        if (PlayerPrefs.GetInt("sonido", 1) == 1)
        {
            Globale.sonido = true;
        } else
        {
            Globale.sonido = false;
        }
        if (PlayerPrefs.GetInt("vibracion", 1) == 1)
        {
            Globale.vibracion = true;
        }
        else
        {
            Globale.vibracion = false;
        }
        if (PlayerPrefs.GetInt("copiloto", 1) == 1)
        {
            Globale.copiloto = true;
        } else
        {
            Globale.copiloto = false;
        }
        
    }
	
	// Update is called once per frame
	void Update()
	{

	}

	public void pulsoStart()
    {
        SceneManager.LoadScene("MenuPrincipal");
    }
}
