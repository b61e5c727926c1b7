using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Test spawner that creates an enemy at its own position every geneinterval seconds, with no end.
/// </summary>
public class TestEnemyGenerator : MonoBehaviour
{
    public GameObject TestEnemyPrefab;
    public GameObject Player;

    public float geneinterval;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine("gene");
    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator gene()
    {
        while (true)
        {
            Instantiate(TestEnemyPrefab, transform.position, transform.rotation).GetComponent<TestEnemy>().targetPlayer = Player;
            // A geneinterval of zero spawns one enemy per frame.
            yield return new WaitForSeconds(geneinterval);
        }
    }
}
