/*
 * Circuit picker that shows the saved money and a preview image for one of three circuits. It
 * starts from Globale.pista_act and cycles left or right with wrap-around. OnDone stores the
 * choice in Globale.pista_act, removes the music object, shows the loading overlay and starts a
 * four-second wait. Update then loads Game, Game2 or Game3 once, depending on the track.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SeleccionarCircuitoController : MonoBehaviour
{
    public Image ImgCircuito;
    public Sprite circuito1;
    public Sprite circuito2;
    public Sprite circuito3;
    public Text dinerito;

    int moneyActual;
    int circuitoActual;
    public GameObject loading;
    bool esta_cargado = false;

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
        moneyActual = PlayerPrefs.GetInt("dineroFull", 0);
        dinerito.text = moneyActual.ToString();

        circuitoActual = Globale.pista_act;
        inicia_circuito();
    }

    // Entrada al circuito
    void inicia_circuito()
    {
        // A number outside 1 to 3 leaves the image with the sprite it already has.
        switch (circuitoActual)
        {
            case 1:
                ImgCircuito.sprite = circuito1; //cambia la imagen del circuito
                break;
            case 2:
                ImgCircuito.sprite = circuito2; //cambia la imagen del circuito
                break;
            case 3:
                ImgCircuito.sprite = circuito3; //cambia la imagen del circuito
                break;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Escape is ignored while the loading overlay is shown, so the player cannot leave once a
        // race load has begun.
        if (Input.GetKeyUp(KeyCode.Escape) && !loading.activeInHierarchy)
        {
            UnityManager.GetActiveUnityManager.LoadSceneMute("MenuPrincipal"); //cambio de escena
        }

		if (esta_cargado)
		{
			// Cleared before loading so that the async load is requested only once.
			esta_cargado = false;
			if (Globale.pista_act == 1)
			{
				SceneManager.LoadSceneAsync("Game");
			}
			else if (Globale.pista_act == 2)
			{
				SceneManager.LoadSceneAsync("Game2");
			}
			else if (Globale.pista_act == 3)
			{
				SceneManager.LoadSceneAsync("Game3");
			}
		}
	}

	public void OnBack()
    {
        UnityManager.GetActiveUnityManager.LoadSceneMute("MenuPrincipal");
    }

    public void OnDone()
    {
        Destroy(GameObject.FindGameObjectWithTag("Musica"));
        Globale.pista_act = circuitoActual;
        loading.SetActive(true);
        WaitCarrera(4f);
    }

    public void OnIzq()
    {
        // Going left from circuit 1 wraps to 3, and OnDer below wraps from 3 back to 1.
        if (circuitoActual > 1)
        {
            circuitoActual--;
        }
        else circuitoActual = 3;
        inicia_circuito();
    }

    public void OnDer()
    {
        if (circuitoActual < 3)
        {
            circuitoActual++;
        }
        else circuitoActual = 1;
        inicia_circuito();
    }

    public void WaitCarrera(float seconds)
    {
        StartCoroutine(_wait(seconds));
    }

    IEnumerator _wait(float time)
    {
        yield return new WaitForSeconds(time);
		// The coroutine only sets the flag, and Update does the actual scene load.
		esta_cargado = true;
	}
}
