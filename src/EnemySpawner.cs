/*
 * Plays a spawn effect and then creates an enemy. Spawn arranges particles in a ring 3 units
 * around the spawner, then pulls them inward while they grow for about one second. It then
 * instantiates spawnEnemy with its TestEnemy.targetPlayer set to player, and destroys the
 * particles and the spawner itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
    [SerializeField] private GameObject particle;

    public IEnumerator Spawn(GameObject spawnEnemy, GameObject player)
    {
        List<GameObject> paricles = new List<GameObject>();

        // The inclusive loop makes 11 particles at 36° steps, so the 11th lands on the first (10 ×
        // 36° = 360°). The spawner ends up turned 396°, which is 36° from where it started, and
        // the enemy inherits that rotation.
        for(int i = 0; i <= 10; i ++)
        {
            paricles.Add(Instantiate(particle, transform.position, transform.rotation));
            paricles[paricles.Count - 1].transform.Translate(3, 0, 0);
            transform.Rotate(0, 0, 36);
        }

        float timer = 0f;
        while (timer <= 1f)
        {
            foreach (GameObject tmp in paricles)
            {
                // At 3 units per second for about 1 s, the particles travel roughly the full 3
                // unit offset back toward the centre.
                tmp.transform.Translate(-3 * Time.deltaTime, 0, 0);
                // The scale grows linearly with timer, from 0.25 at the start to about 1.5 when
                // timer reaches 1.
                tmp.transform.localScale = new Vector3(1.25f * timer + 0.25f, 1.25f * timer + 0.25f, 1.25f * timer + 0.25f);
            }

            timer += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        // The spawned prefab must have a TestEnemy component, or this assignment throws.
        Instantiate(spawnEnemy, transform.position, transform.rotation).GetComponent<TestEnemy>().targetPlayer = player;
        
        foreach (GameObject tmp in paricles)
        {
            Destroy(tmp);
        }

        Destroy(gameObject);
    }
}
