/*
 * Main menu that sets listener volume from the global sound flag and opens the settings and
 * controls scenes. Before leaving, it stores in Globale.es_torneo whether a tournament or a free
 * race was chosen. A tournament goes through name entry first, while a free race goes straight to
 * car selection.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuPrincipalController : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
        if (Globale.sonido)
        {
            AudioListener.volume = 1f;
        }
        else
        {
            AudioListener.volume = 0f;
        }
    }
	
	// Update is called once per frame
	void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
		{
            // The object tagged Musica is destroyed before going back to Inicio, so it does not
            // stay alive in the title scene.
            Destroy(GameObject.FindGameObjectWithTag("Musica"));
            UnityManager.GetActiveUnityManager.LoadSceneMute("Inicio"); //cambio de escena
        }
	}

	public void pulsoTournament()
    {
        Globale.es_torneo = true;
        SceneManager.LoadScene("InsertarNombre");
    }

    public void pulsoFreeRace()
    {
        Globale.es_torneo = false;
        SceneManager.LoadScene("SeleccionarCoche");
    }

    public void pulsoSettings()
    {
        SceneManager.LoadScene("Settings");
    }

    public void pulsoControls()
    {
        SceneManager.LoadScene("Controles");
    }
}
