/*
 * Ends the game when the totem's Hp, lowered by striking enemies, drops to zero or below. It shows
 * Game Over, stops the spawner, and about _gameOver seconds later (2 by default) reloads the Main
 * scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Assets._Scripts
{
    class TotemController : MonoBehaviour
    {
        public int Hp = 10;
        public float _gameOver = 2f;

        // Update is called once per frame
        void Update()
        {
            if (Hp <= 0)
            {
                GameObject.Find("Waves").GetComponent<Text>().text = "Game Over!";
                // Disabling the component stops its Update, so no further enemies spawn and no new
                // wave starts.
                GameObject.Find("SpawnController").GetComponent<SpawnEnemyController>().enabled = false;
                _gameOver -= Time.deltaTime;
            }

            if (_gameOver <= 0)
            {
                SceneManager.LoadScene("Main");
            }
        }    
    }
}
