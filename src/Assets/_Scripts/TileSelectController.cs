/*
 * Moves a selection over the tiles with the left and right arrow keys and shows only the selected
 * tile's sprite. SpawnSkillController reads CurrentTile to place skills.
 */
using UnityEngine;

namespace Assets._Scripts
{
    public class TileSelectController : MonoBehaviour
    {
        public GameObject TilesContainer;
        public int CurrentTile;
        public int MaxDisplayTile = 4;

        private SpriteRenderer[] _tilesRender;

        // Use this for initialization
        void Start()
        {
            _tilesRender = TilesContainer.GetComponentsInChildren<SpriteRenderer>();
        }

        // Update is called once per frame
        void Update()
        {
            SelectTile();
        }

        private void SelectTile()
        {
            // CurrentTile stays within 0 to MaxDisplayTile − 1, which is 0 to 3 with the default.
            // A press past either end does nothing; there is no wrap.
            if (Input.GetKeyDown(KeyCode.RightArrow) && CurrentTile < MaxDisplayTile - 1)
            {
                CurrentTile++;
            }
            
            if (Input.GetKeyDown(KeyCode.LeftArrow) && CurrentTile > 0)
            {
                CurrentTile--;
            }

            for (int i = 0; i < _tilesRender.Length; i++)
            {
                // Renderer i is shown only when i equals CurrentTile, so the order
                // GetComponentsInChildren returns is the tile order.
                _tilesRender[i].enabled = CurrentTile == i ? true : false;
            }
        }
    }
}
