/*
 * Picks a dictionary key at random, with a chance proportional to its integer weight.
 */
using System;
using System.Collections.Generic;

public static class WeightedRandomizer
{
    /// <summary>
    /// Factory method, so the type argument is inferred from the dictionary.
    /// </summary>
    public static WeightedRandomizer<R> From<R>(Dictionary<R, int> spawnRate)
    {
        return new WeightedRandomizer<R>(spawnRate);
    }
}

public class WeightedRandomizer<T>
{
    /// <summary>
    /// One generator is shared by all instances with the same T.
    /// </summary>
    private static Random _random = new Random();

    private Dictionary<T, int> _weights;

    public WeightedRandomizer(Dictionary<T, int> weights)
    {
        _weights = weights;
    }

    public T TakeOne()
    {
        // The weights are copied and sorted ascending on every call.
        var sortedWeights = Sort(_weights);
        var weightsSum = 0;
        foreach (var item in _weights)
        {
            weightsSum += item.Value;
        }
        // The upper bound is exclusive, so the roll lies in 0 to sum minus one.
        var randomSum = _random.Next(0, weightsSum);

        // If the loop never breaks, the last key, which has the largest weight, is returned.
        var result = sortedWeights[sortedWeights.Count - 1].Key;
        // Example: with A=1 and B=3, the sum is 4. A roll of 0 gives A. A roll of 2 fails against
        // A, drops to 1 and then falls under B's 3, so A wins 1 time in 4.
        foreach (var item in sortedWeights)
        {
            if (randomSum < item.Value)
            {
                result = item.Key;
                break;
            }
            randomSum -= item.Value;
        }
        return result;
    }

    private List<KeyValuePair<T, int>> Sort(Dictionary<T, int> weights)
    {
        var sortedWeights = new List<KeyValuePair<T, int>>(weights);
        sortedWeights.Sort(
            delegate (KeyValuePair<T, int> firstPair, KeyValuePair<T, int> nextPair) {
                return firstPair.Value.CompareTo(nextPair.Value);
            }
        );
        return sortedWeights;
    }
}
