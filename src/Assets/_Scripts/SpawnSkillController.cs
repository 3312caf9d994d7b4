/*
 * Lets the player cast two area skills, one on Z and one on X, at the tile selected in
 * TileSelectController. Each skill needs its key pressed MaxPress times within its combo timeout.
 * The last press configures the skill prefab's SkillController and instantiates it at a named
 * marker for that tile. A cooldown follows, during which key input for that skill is ignored.
 * Ground and GroundAir run the same state machine on separate fields every frame, and each swaps
 * its button sprite to show the combo, cooldown and ready states.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets._Scripts
{
    class SpawnSkillController : MonoBehaviour
    {
        #region Config
        /// <summary>
        /// Presses counted in the current combo; reaching MaxPressToUseGroundSkill casts the skill.
        /// </summary>
        public int PressToUseGroundSkill;
        public int MaxPressToUseGroundSkill = 2;
        /// <summary>
        /// Full cooldown length, kept so GroundSkillCountDown can be restored after counting down.
        /// </summary>
        private float _groundSkillCountDown;
        public float GroundSkillCountDown = 5f;

        public bool IsUsingGroudSkill = false;
        public GameObject GroundSkill;

        public bool IsComboGroundSkill = false;
        public float ComboGroundSkillTimeOut = 2f;
        /// <summary>
        /// Seconds since the first press of the current combo; passing ComboGroundSkillTimeOut
        /// drops the combo.
        /// </summary>
        public float ComboGroundSkill;

        public int GroundSkillDamage = 2;
        public float GroundSkillDestroyTime = 3;
        public float GroundSkillDamageTickSpeed = 1;

        //Sound
        public AudioClip GroundSkillPrepareSound;

        //to change button
        public Sprite Z;
        public Sprite ZZCD;
        public Sprite _ZZOK;
        public GameObject BotaoZ;
        #endregion

        #region Skill Area
        public int PressToUseGroundAirSkill;
        public int MaxPressToUseGroundAirSkill = 2;
        private float _groundAirSkillCountDown;
        public float GroundAirSkillCountDown = 5f;

        public bool IsUsingGroudAirSkill = false;
        public GameObject GroundAirSkill;

        public bool IsComboAirSkill = false;
        public float ComboAirSkillTimeOut = 2f;
        public float ComboAirSkill;

        public int GroundAirSkillDamage = 5;
        public float GroundAirSkillDestroyTime = 3;
        public float GroundAirSkillDamageTickSpeed = 1;

        //Sounds
        public AudioClip GroundAirSkillPrepareSound;

        //to change button
        public Sprite X;
        public Sprite XXCD;
        public Sprite _XXOK;
        public GameObject BotaoX;

        public AudioSource AudioSourceToPlay;
        #endregion

        // Use this for initialization
        void Start()
        {
            AudioSourceToPlay = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioSource>();
            _groundSkillCountDown = GroundSkillCountDown;
            _groundAirSkillCountDown = GroundAirSkillCountDown;
        }

        // Update is called once per frame
        void Update()
        {
            Ground();
            GroundAir();
        }

        private void Ground()
        {
            // Looked up by name every frame, so the scene needs an object named CountCoolDown with
            // a Text component.
            var countCoolDown = GameObject.Find("CountCoolDown").GetComponent<Text>();

            if (IsUsingGroudSkill)
            {
                // The cooldown counts down from the full value but ends at 1, not 0. With the
                // default 5 it lasts about 4 s, and the rounded label reads 5 down to 1.
                GroundSkillCountDown -= Time.deltaTime;

                countCoolDown.text = Mathf.Round(GroundSkillCountDown).ToString();

                if (GroundSkillCountDown < 1)
                {
                    countCoolDown.text = string.Empty;
                    countCoolDown.enabled = false;
                    BotaoZ.GetComponent<SpriteRenderer>().sprite = _ZZOK;
                }
                else if (IsUsingGroudSkill)
                {
                    BotaoZ.GetComponent<SpriteRenderer>().sprite = ZZCD;
                }

                // Restoring the full value here is what lets the press check below pass again
                // after the cooldown.
                if (GroundSkillCountDown <= 1)
                {
                    IsUsingGroudSkill = false;
                    GroundSkillCountDown = _groundSkillCountDown;
                }

                // During the cooldown the rest is skipped, so Z presses are neither counted nor
                // kept.
                return;
            }

            countCoolDown.enabled = true;

            if (Input.GetKeyDown(KeyCode.Z) && PressToUseGroundSkill < MaxPressToUseGroundSkill)
            {
                // Outside a cooldown the countdown holds its full value, so this passes. It gates
                // only the count and the sound; the first press still starts the combo timer
                // below.
                if (GroundSkillCountDown >= _groundSkillCountDown)
                {
                    PressToUseGroundSkill += 1;

                    AudioSourceToPlay.PlayOneShot(GroundSkillPrepareSound);
                }

                if (!IsComboGroundSkill)
                {
                    BotaoZ.GetComponent<SpriteRenderer>().sprite = Z;
                    IsComboGroundSkill = true;
                }
            }

            // This check runs after the press is counted but before the timer advances. A press
            // landing on the frame after the timeout was passed is counted and then wiped, so a
            // second press about 2 s or more after the first does not cast.
            if (ComboGroundSkillTimeOut < ComboGroundSkill)
            {
                ComboGroundSkill = 0;
                PressToUseGroundSkill = 0;
                IsComboGroundSkill = false;
                BotaoZ.GetComponent<SpriteRenderer>().sprite = _ZZOK;
            }

            if (IsComboGroundSkill)
            {
                ComboGroundSkill += Time.deltaTime;
            }
            

            // Cast: the combo state is cleared and the cooldown branch runs from the next frame.
            // The values go onto the prefab so the new instance copies them.
            if (PressToUseGroundSkill == MaxPressToUseGroundSkill)
            {
                PressToUseGroundSkill = 0;
                ComboGroundSkill = 0;
                IsComboGroundSkill = false;
                IsUsingGroudSkill = true;
                GroundSkill.GetComponent<SkillController>().Damage = GroundSkillDamage;
                GroundSkill.GetComponent<SkillController>().DestroyTime = GroundSkillDestroyTime;
                GroundSkill.GetComponent<SkillController>().DamageTickSpeed = GroundSkillDamageTickSpeed;

                // Tiles are 0-based, but the markers looked up are numbered from 1, so tile 0
                // spawns the skill at TriggerMark1.
                var currentTile = GameObject.Find("Player").GetComponent<TileSelectController>().CurrentTile + 1;

                var triggerName = string.Concat("TriggerMark", currentTile);

                Instantiate(GroundSkill, GameObject.Find(triggerName).transform.position, GameObject.Find(triggerName).transform.rotation);
            }
        }

        /// <summary>
        /// Mirrors Ground for the X key, using CountAirCoolDown, the AirTriggerMark markers and the
        /// GroundAir fields. The same timing and order rules apply.
        /// </summary>
        private void GroundAir()
        {
            var countCoolDown = GameObject.Find("CountAirCoolDown").GetComponent<Text>();

            if (IsUsingGroudAirSkill)
            {
                GroundAirSkillCountDown -= Time.deltaTime;

                countCoolDown.text = Mathf.Round(GroundAirSkillCountDown).ToString();

                if (GroundAirSkillCountDown < 1)
                {
                    countCoolDown.text = string.Empty;
                    countCoolDown.enabled = false;
                    BotaoX.GetComponent<SpriteRenderer>().sprite = _XXOK;
                }
                else if (IsUsingGroudAirSkill)
                {
                    BotaoX.GetComponent<SpriteRenderer>().sprite = XXCD;
                }

                if (GroundAirSkillCountDown <= 1)
                {
                    IsUsingGroudAirSkill = false;
                    GroundAirSkillCountDown = _groundAirSkillCountDown;
                }

                return;
            }

            countCoolDown.enabled = true;

            if (Input.GetKeyDown(KeyCode.X) && PressToUseGroundAirSkill < MaxPressToUseGroundAirSkill)
            {
                if (GroundAirSkillCountDown >= _groundAirSkillCountDown)
                {
                    PressToUseGroundAirSkill += 1;

                    AudioSourceToPlay.PlayOneShot(GroundAirSkillPrepareSound);
                }

                if (!IsComboAirSkill)
                {
                    BotaoX.GetComponent<SpriteRenderer>().sprite = X;
                    IsComboAirSkill = true;
                }
            }

            if (ComboAirSkillTimeOut < ComboAirSkill)
            {
                ComboAirSkill = 0;
                PressToUseGroundAirSkill = 0;
                IsComboAirSkill = false;
                BotaoX.GetComponent<SpriteRenderer>().sprite = _XXOK;
            }

            if (IsComboAirSkill)
            {
                ComboAirSkill += Time.deltaTime;
            }

            if (PressToUseGroundAirSkill == MaxPressToUseGroundAirSkill)
            {
                PressToUseGroundAirSkill = 0;
                ComboAirSkill = 0;
                IsComboAirSkill = false;
                IsUsingGroudAirSkill = true;
                GroundAirSkill.GetComponent<SkillController>().Damage = GroundAirSkillDamage;
                GroundAirSkill.GetComponent<SkillController>().DestroyTime = GroundAirSkillDestroyTime;
                GroundAirSkill.GetComponent<SkillController>().DamageTickSpeed = GroundAirSkillDamageTickSpeed;


                // Example: with tile 2 selected, the skill appears at AirTriggerMark3 after the
                // marker name and prefab name are logged to the console.
                var currentTile = GameObject.Find("Player").GetComponent<TileSelectController>().CurrentTile + 1;

                var triggerName = string.Concat("AirTriggerMark", currentTile);

                print(triggerName);

                print(GroundAirSkill.name);

                Instantiate(GroundAirSkill, GameObject.Find(triggerName).transform.position, GameObject.Find(triggerName).transform.rotation);
            }
        }
    }
}
