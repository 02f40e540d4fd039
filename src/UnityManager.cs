using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The one manager that the menus go back through. It is made on first use and kept across scene
/// loads, since no scene holds it.
/// </summary>
public class UnityManager : MonoBehaviour
{
    static UnityManager activo;

    public static UnityManager GetActiveUnityManager
    {
        get
        {
            if (activo == null)
            {
                GameObject obj = new GameObject("UnityManager");
                activo = obj.AddComponent<UnityManager>();
                DontDestroyOnLoad(obj);
            }
            return activo;
        }
    }

    public void LoadSceneMute(string escena)
    {
        SceneManager.LoadScene(escena); //cambio de escena
    }
}
