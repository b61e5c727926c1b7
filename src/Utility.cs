/*
 * Static random helpers. NormalRand draws from a mean-0 normal with standard deviation sig using
 * Box-Muller, redrawing until the value lies within [-range, range]. RandomIndex picks an index
 * with probability proportional to its weight. boolRand gives even odds.
 */
using UnityEngine;

public class Utility
{
    private static readonly System.Random normalRandom = new System.Random();

    /// <param name="sig">標準偏差</param>
    public static float NormalRand(float sig,float range)
    {
        double rndNormal;
        do
        {
            rndNormal = sig * System.Math.Sqrt(-2 * System.Math.Log(normalRandom.NextDouble())) * System.Math.Cos(2 * System.Math.PI * normalRandom.NextDouble());
        }
        while (range < rndNormal || rndNormal < -range);
        return (float)rndNormal;
    }
    public static int RandomIndex(params int[] weightTable)
    {
        var sum = System.Linq.Enumerable.Sum(weightTable);
        var rnd = UnityEngine.Random.Range(1, sum + 1);
        var idx = -1;

        // For example, weights {3,1,2} give sum 6. Take rnd 5: 3<5 leaves 2, 1<2 leaves 1, and
        // 2>=1 returns 2. An empty table returns -1.
        for (int i = 0; i < weightTable.Length; i++)
        {
            if (weightTable[i] >= rnd)
            {
                idx = i;
                break;
            }
            rnd -= weightTable[i];
        }
        return idx;
    }

    public static bool boolRand()
    {
        return Random.Range(0, 2) == 0;
    }
}
