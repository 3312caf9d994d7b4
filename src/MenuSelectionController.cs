/*
 * Runs a keyboard menu of three entries. Up and Down move the selection with wrap-around, and
 * Enter or Space opens the Game or Creditos scene or quits. Arrow images named Arrow1 to Arrow3
 * are tinted white for the selected entry and black for the rest. The selection is stored twice,
 * as the single true flag in menus and as CurrentIndex, and the arrow-key handlers keep the two in
 * step.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuSelectionController : MonoBehaviour {

    enum MenuItem
    {
        Start = 0,
        Credits,
        Exit
    }

    private int lastMenuIndex;
    public int InitialMenuIndex ;
    public int CurrentIndex;
    IDictionary<MenuItem, bool> menus;

    void Start() {
        menus = new Dictionary<MenuItem, bool>();
        menus.Add(MenuItem.Start, false);
        menus.Add(MenuItem.Credits, false);
        menus.Add(MenuItem.Exit, false);

        // Relies on the keys coming back in insertion order: 0 is Start, 1 Credits, 2 Exit. An
        // index outside 0 to 2 throws. CurrentIndex is not set from InitialMenuIndex, so both need
        // the same value for the flag and the white arrow to agree.
        menus[menus.Keys.ElementAt<MenuItem>(InitialMenuIndex)] = true;

        // This is 2 for three entries, and it is the wrap target for Up and the wrap point for
        // Down.
        lastMenuIndex = menus.Keys.Count - 1;
    }

    // Update is called once per frame
    void Update() {
        MenuItemChange();
    }

    private void MenuItemChange(){

        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Space))
        {
            // If no entry is flagged, FirstOrDefault yields a default pair whose key is Start (0),
            // so confirming would load the Game scene.
            var activeItem = menus.Where(w => w.Value == true).FirstOrDefault();

            switch (activeItem.Key)
            {
                case MenuItem.Start:
                    SceneManager.LoadScene("Game");
                    break;
                case MenuItem.Credits:
                    SceneManager.LoadScene("Creditos");
                    break;
                case MenuItem.Exit:
                    Application.Quit();
                    break;
                default:
                    break;
            }

        }

        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            // All flags are cleared before one is set, which keeps exactly one flag true.
            menus.Select(s => s.Key).ToList().ForEach(i => { menus[i] = false; });

            // Example: Down from Exit (2) wraps to Start (0), and Up from Start wraps to Exit.
            if (CurrentIndex + 1 > lastMenuIndex)
            {
                CurrentIndex = 0;
                menus[menus.Keys.ElementAt<MenuItem>(0)] = true;
            }
            else
            {
                CurrentIndex += 1;
                menus[menus.Keys.ElementAt<MenuItem>(CurrentIndex)] = true;
            }
        }

        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            menus.Select(s => s.Key).ToList().ForEach(i => { menus[i] = false; });
            if (CurrentIndex - 1 < 0)
            {
                CurrentIndex = lastMenuIndex;
                menus[menus.Keys.ElementAt<MenuItem>(lastMenuIndex)] = true;
            }
            else
            {
                CurrentIndex -= 1;
                menus[menus.Keys.ElementAt<MenuItem>(CurrentIndex)] = true;
            }
        }

        for (int i = 0; i <= lastMenuIndex; i++)
        {
            // Arrow images are numbered from 1, so entry i maps to Arrow(i + 1), and each one must
            // exist in the scene.
            var activeItem = GameObject.Find(string.Format("Arrow{0}", (i + 1))).GetComponent<Image>();

            if (i == CurrentIndex)
            {
                activeItem.color = Color.white;
            }
            else
            {
                activeItem.color = Color.black;
            }
        }
    }
}
