/*
 * Runs the enemy waves. Each wave spawns Waves × EnemiesByWave enemies one at a time, picking at
 * random between a ground type and an air type. The next wave starts only when TotalEnemiesByWave,
 * lowered by each EnemyController as it is destroyed, reaches zero. Every new wave shortens the
 * gap between spawns and rerolls both enemy speeds, which grow with the wave number.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets._Scripts
{
    class SpawnEnemyController : MonoBehaviour
    {
        #region Config 
        public int Waves;
        public int EnemiesByWave = 2;
        /// <summary>
        /// Counts enemies of the current wave not yet destroyed, whether spawned or not;
        /// TotalSpawnEnemies counts only those still to spawn.
        /// </summary>
        public int TotalEnemiesByWave;
        public int TotalSpawnEnemies;

        public float Interval;        

        public float IntervalSpawn = 0.2f;

        public float CycleSpawn = 3;

        #region Enemy Ground
        public float GroundEnemySpeedC = .5f;

        public float GroundEnemySpeedMin = .2f;
        public float GroundEnemySpeedMax = .7f;

        public GameObject GroundEnemy;
        public Transform SpawnPoint;
        public float GroundEnemySpeed;
        #endregion

        #region Enemy Ground Air
        public float GroundAirEnemySpeedC = .1f;
        public float GroundAirEnemySpeedMin = 1f;
        public float GroundAirEnemySpeedMax = .5f;

        public GameObject GroundAirEnemy;
        public Transform AirSpawnPoint;
        public float GroundAirEnemySpeed;
        #endregion

        #endregion

        // Use this for initialization
        void Start()
        {
            Waves = 1;
            InitEnemys();
            ResetVelocity();
        }

        // Update is called once per frame
        void Update()
        {
            FrequencyEnemys();
        }

        private void SpawnGroudEnemy()
        {
            // Values are written onto the prefab before Instantiate so the clone starts with them;
            // the prefab itself keeps them as well.
            GroundEnemy.GetComponent<EnemyController>().CanAttack = true;
            GroundEnemy.GetComponent<EnemyController>().MoveSpeed = GroundEnemySpeed;
            GroundEnemy.GetComponent<EnemyController>().AttackDamge = 1;
            GroundEnemy.GetComponent<EnemyController>().Hp = 3;

            Instantiate(GroundEnemy, SpawnPoint.transform.position, SpawnPoint.transform.rotation);
        }

        private void SpawnGroudAirEnemy()
        {
            GroundAirEnemy.GetComponent<EnemyController>().CanAttack = true;
            GroundAirEnemy.GetComponent<EnemyController>().MoveSpeed = GroundAirEnemySpeed;
            GroundAirEnemy.GetComponent<EnemyController>().AttackDamge = 1;
            GroundAirEnemy.GetComponent<EnemyController>().Hp = 1;

            Instantiate(GroundAirEnemy, AirSpawnPoint.transform.position, AirSpawnPoint.transform.rotation);
        }

        private void InitEnemys()
        {
            // Example: wave 3 with EnemiesByWave 2 gives 6 enemies to spawn and 6 to clear.
            TotalEnemiesByWave = TotalSpawnEnemies = (Waves * EnemiesByWave);

            // The gap between spawns shrinks by IntervalSpawn on each call: 3 → 2.8 at start, 2.6
            // on wave 2, and so on. It stops shrinking once it is no longer above 0.6.
            if(CycleSpawn > .6f){
                CycleSpawn -= IntervalSpawn;
            }
        }

        private void FrequencyEnemys()
        {
            if (TotalEnemiesByWave > 0)
            {
                if (TotalSpawnEnemies > 0)
                {
                    if (Interval > CycleSpawn)
                    {                        
                        // The integer Range excludes its max, so values run 1 to 9. The four even
                        // values spawn an air enemy and the five odd ones a ground enemy.
                        var random = UnityEngine.Random.Range(1, 10);

                        if (random % 2 == 0)
                        {
                            SpawnGroudAirEnemy();
                        }
                        else
                        {
                            SpawnGroudEnemy();
                        }
                        
                        Interval = 0;
                        TotalSpawnEnemies--;
                    }                    
                }

                // Interval keeps growing while the wave's last enemies are still alive and is not
                // reset between waves. If that wait outlasts CycleSpawn, the first enemy of the
                // next wave spawns at once.
                Interval += Time.deltaTime;
            }
            else
            {
                NextWave();
                // Runs after NextWave so the new speeds use the raised wave number.
                ResetVelocity();
            }
        }

        private void ResetVelocity()
        {
            // Example: wave 2 gives 0.5 × 2 plus a random value in [0.2, 0.7], a ground speed
            // between 1.2 and 1.7.
            GroundEnemySpeed = (GroundEnemySpeedC * Waves) + UnityEngine.Random.Range(GroundEnemySpeedMin, GroundEnemySpeedMax);
            GroundAirEnemySpeed = (GroundAirEnemySpeedC * Waves) + UnityEngine.Random.Range(GroundAirEnemySpeedMin, GroundAirEnemySpeedMax);
        }

        private void NextWave()
        {
            Waves++;
            InitEnemys();
            GameObject.Find("Waves").GetComponent<Text>().text = string.Format("Wave: {0}", Waves.ToString());
        }
    }
}
