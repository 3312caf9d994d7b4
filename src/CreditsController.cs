using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CreditsController : MonoBehaviour {

    // Start is called before the first frame update
    void Start() {
    }

    // Update is called once per frame
    void Update(){
        RollBack();
    }

    /// <summary>
    /// Escape loads the "Main" scene, so the credits screen returns to the menu.
    /// </summary>
    private void RollBack(){
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SceneManager.LoadScene("Main");
        }
    }
}
