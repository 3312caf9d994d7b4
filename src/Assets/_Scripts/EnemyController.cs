/*
 * Drives one spawned enemy. Each frame it walks left at MoveSpeed, and its life ends by one of two
 * timed paths: being killed (Hp at or below zero) or striking the totem once. Update runs both
 * paths and uses WaitToAttack and WaitToDie as countdowns. On destruction it lowers the spawner's
 * TotalEnemiesByWave, which is what lets a wave end. On the strike, OnCollisionStay2D clears
 * CanAttack and sets CanDie, which moves Update onto the longer path.
 */
using UnityEngine;

namespace Assets._Scripts
{
    class EnemyController : MonoBehaviour
    {
        public int Hp;
        public int AttackDamge = 1;

        //Movement
        public float MoveSpeed;
        public float WaitToAttack = 2;
        public float WaitToDie = 2;

        //Attack
        private float _attackCd;
        private Vector3 _velocity = Vector3.zero;
        public bool CanAttack;
        public bool CanDie;

        public bool CanTakeDamage;

        //Sounds
        public AudioSource AudioSourceToPlay;
        public AudioClip DieSound;

        //Animations
        private Animator _anim;

        private bool _playOnce;

        // Use this for initialization
        void Start()
        {
            // Colliders on layer 8 no longer collide with other colliders on layer 8.
            Physics2D.IgnoreLayerCollision(8, 8);
            _anim = gameObject.GetComponent<Animator>();

            AudioSourceToPlay = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioSource>();

            CanAttack = true;
            CanTakeDamage = true;
        }

        // Update is called once per frame
        void Update()
        {
            // Only the x velocity is driven; y keeps whatever physics gave it. Zeroing MoveSpeed
            // elsewhere halts the walk from the next frame.
            GetComponent<Rigidbody2D>().velocity = new Vector2(-1 * MoveSpeed, GetComponent<Rigidbody2D>().velocity.y);

            //Die
            if (Hp <= 0)
            {
                MoveSpeed = 0;

                if (!_playOnce)
                {
                    AudioSourceToPlay.PlayOneShot(DieSound);
                    _playOnce = true;
                }

                CanDie = true;
            }

            // Killed before it attacked (CanAttack still true): the die animation plays and the
            // enemy is removed about WaitToDie seconds later, 2 s with the default.
            if (CanAttack && CanDie)
            {
                MoveSpeed = 0;
                _anim.SetBool("CanDie", true);
                WaitToDie -= Time.deltaTime;
            }

            // After striking the totem, the enemy first waits out WaitToAttack. The block below
            // then plays the death and counts down WaitToDie, so with defaults it lasts about 2 +
            // 2 = 4 s.
            if (!CanAttack && CanDie)
            {
                WaitToAttack -= Time.deltaTime;
            }

            if (WaitToAttack <= 0)
            {
                MoveSpeed = 0;

                if (!_playOnce)
                {
                    AudioSourceToPlay.PlayOneShot(DieSound);
                    _playOnce = true;
                }

                _anim.SetBool("CanDie", true);

                WaitToDie -= Time.deltaTime;
            }

            if (WaitToDie <= 0)
            {
                // The spawner's count drops here, not at spawn, so the next wave waits until every
                // enemy of this one is gone.
                GameObject.Find("SpawnController").GetComponent<SpawnEnemyController>().TotalEnemiesByWave -= 1;
                Destroy(gameObject);
            }
        }

        private void OnCollisionStay2D(Collision2D hit)
        {
            // OnCollisionStay2D fires every physics step while the two touch, so clearing
            // CanAttack below limits each enemy to a single hit.
            if (hit.gameObject.name == "Totem" && CanAttack)
            {
                MoveSpeed = 0;
                _anim.SetBool("CanAttack", true);

                // Skill triggers check this flag, so the enemy stops taking skill damage once it
                // has struck.
                CanTakeDamage = false;
                hit.gameObject.GetComponent<TotemController>().Hp -= AttackDamge;

                // The totem sinks 0.3 units per hit it survives and 1.5 on the hit that drops its
                // Hp to zero or below.
                if (hit.gameObject.GetComponent<TotemController>().Hp > 0)
                {
                    hit.gameObject.transform.position = new Vector3(hit.gameObject.transform.position.x, hit.gameObject.transform.position.y - 0.3f, hit.gameObject.transform.position.z);
                }
                else
                {
                    hit.gameObject.transform.position = new Vector3(hit.gameObject.transform.position.x, hit.gameObject.transform.position.y - 1.5f, hit.gameObject.transform.position.z);
                }

                CanAttack = false;

                CanDie = true;
            }
        }
    }
}
