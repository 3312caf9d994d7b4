using UnityEngine;

namespace Assets._Scripts
{
    class SkillController : MonoBehaviour
    {
        public int Damage;
        public float DestroyTime;
        public float DamageTickSpeed = 1;
        private float _damageTickSpeed;
        private float _tickTime = -1;
        private float _countTime = -1;
        public bool CanAaplyDamage;

        // Use this for initialization
        void Start()
        {
            _damageTickSpeed = DamageTickSpeed;
            CanAaplyDamage = true;
        }

        // Update is called once per frame
        public void Update()
        {
            DestroyTime -= Time.deltaTime;

            if (DestroyTime <= 0)
                Destroy(this.gameObject);
        }

        /// <summary>
        /// One damage tick per DamageTickSpeed seconds to each enemy inside the trigger, counted
        /// once a physics step and only while an enemy stays inside.
        /// </summary>
        public void OnTriggerStay2D(Collider2D hit)
        {
            if (hit.gameObject.tag == "Enemy")
            {
                // The >= 1 check means a tick speed below 1 deals damage only once; at 1 it deals
                // every second. A tick opens in a step after the timer ran out, and every enemy
                // touched in that step takes its damage.
                if ((CanAaplyDamage && DamageTickSpeed >= 1 && _countTime != Time.time) || _tickTime == Time.time){
                    var enemyController = hit.GetComponent<EnemyController>();

                    // Enemies that are attacking the totem have CanTakeDamage false and are
                    // immune.
                    if(enemyController.CanTakeDamage){
                        enemyController.Hp -= Damage;
                        CanAaplyDamage = false;
                        _tickTime = Time.time;
                    }                    
                }

                if(!CanAaplyDamage && _countTime != Time.time){
                    _countTime = Time.time;
                    DamageTickSpeed -= Time.deltaTime;
                }

                if (DamageTickSpeed <= 0){
                    DamageTickSpeed = _damageTickSpeed;
                    CanAaplyDamage = true;
                }
            }
        }
    }
}
