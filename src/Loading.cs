/*
 * Loads the named scene at once through Unity's SceneManager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour
{
    public static void LoadScene (string _name)
    {
        SceneManager.LoadScene(_name);
    }
}
