/*
 * Lets the player choose a three-letter name with one letter per slot, moving each letter up or
 * down through A to Z with button handlers. Start loads the last name saved in PlayerPrefs (AAA if
 * none is stored) into the three letter fields and their Text labels. OnDonep joins the three
 * letters, saves them under the same key and loads the car selection scene. Escape and OnBack go
 * back to the main menu without saving.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class InsertarNombreController : MonoBehaviour
{
    public Text txt_letra1;
    public Text txt_letra2;
    public Text txt_letra3;

    string letra1 = string.Empty;
    string letra2 = string.Empty;
    string letra3 = string.Empty;

    string nombre_guardado = string.Empty;

    // Use this for initialization
    void Start()
    {
        // The global sound flag gives either full or zero listener volume for this scene.
        if (Globale.sonido)
        {
            AudioListener.volume = 1f;
        }
        else
        {
            AudioListener.volume = 0f;
        }
        iniciarNombre();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            UnityManager.GetActiveUnityManager.LoadSceneMute("MenuPrincipal"); //cambio de escena
        }
    }

    void iniciarNombre()
    {
        nombre_guardado = PlayerPrefs.GetString("nombre_guardado", "AAA");
        // Indexes 0 to 2 need a saved string of at least three characters. The default has three,
        // and so does every name OnDonep saves, because each letter field always holds one
        // character. Adding an empty string turns each char into a one-character string.
        letra1 = nombre_guardado[0] + string.Empty;
        letra2 = nombre_guardado[1] + string.Empty;
        letra3 = nombre_guardado[2] + string.Empty;
        mostrarNombreGuardado();
    }

    void mostrarNombreGuardado()
    {
        establece_letra(1, letra1);
        establece_letra(2, letra2);
        establece_letra(3, letra3);
    }

    /// <summary>
    /// Sets a slot's field and its label together so the two always match, and a num outside 1 to 3
    /// changes nothing.
    /// </summary>
    void establece_letra(int num, string let)
    {
        if (num == 1)
        {
            letra1 = let;
            txt_letra1.text = letra1;
        }
        else if (num == 2)
        {
            letra2 = let;
            txt_letra2.text = letra2;
        }
        else if (num == 3)
        {
            letra3 = let;
            txt_letra3.text = letra3;
        }
    }

    public void OnBack()
    {
        UnityManager.GetActiveUnityManager.LoadSceneMute("MenuPrincipal"); //cambio de escena
    }

    /// <summary>
    /// Moves the letter in slot pos forward by character code, wrapping Z (90) round to A (65). For
    /// example, B (66) becomes C (67) and Z becomes A. Codes above 90 stay as they are, and a pos
    /// other than 1 to 3 does nothing.
    /// </summary>
    public void OnUpLetra(int pos)
    {
        if (pos == 1)
        {
            char car = letra1[0];
            int val = car;
            if (val < 90)
            {
                val++;
            }
            else if (val == 90)
            {
                val = 65;
            }
            car = (char)val;
            letra1 = string.Empty + car;
            txt_letra1.text = letra1;
        }
        else if (pos == 2)
        {
            char car = letra2[0];
            int val = car;
            if (val < 90)
            {
                val++;
            }
            else if (val == 90)
            {
                val = 65;
            }
            car = (char)val;
            letra2 = string.Empty + car;
            txt_letra2.text = letra2;
        }
        else if (pos == 3)
        {
            char car = letra3[0];
            int val = car;
            if (val < 90)
            {
                val++;
            }
            else if (val == 90)
            {
                val = 65;
            }
            car = (char)val;
            letra3 = string.Empty + car;
            txt_letra3.text = letra3;
        }
    }

    /// <summary>
    /// Works like OnUpLetra but moves backward, wrapping A (65) round to Z (90), and codes below 65
    /// stay as they are.
    /// </summary>
    public void OnDownLetra(int pos)
    {
        if (pos == 1)
        {
            char car = letra1[0];
            int val = car;
            if (val > 65)
            {
                val--;
            }
            else if (val == 65)
            {
                val = 90;
            }
            car = (char)val;
            letra1 = string.Empty + car;
            txt_letra1.text = letra1;
        }
        else if (pos == 2)
        {
            char car = letra2[0];
            int val = car;
            if (val > 65)
            {
                val--;
            }
            else if (val == 65)
            {
                val = 90;
            }
            car = (char)val;
            letra2 = string.Empty + car;
            txt_letra2.text = letra2;
        }
        else if (pos == 3)
        {
            char car = letra3[0];
            int val = car;
            if (val > 65)
            {
                val--;
            }
            else if (val == 65)
            {
                val = 90;
            }
            car = (char)val;
            letra3 = string.Empty + car;
            txt_letra3.text = letra3;
        }
    }

    public void OnDonep()
    {
        // Saving before the scene change means the next visit to this scene shows this name
        // through iniciarNombre.
        PlayerPrefs.SetString("nombre_guardado", letra1 + letra2 + letra3);
        SceneManager.LoadScene("SeleccionarCoche");
    }
}
