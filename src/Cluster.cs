/*
 * Controls when a target can be seen and hit. Boot hides every widget, sets their depth, disables
 * the collider and clears all flags. Once isInitialized is set from outside, Update counts game
 * time up to the delay, then fades the widgets in and enables the collider. Hit hides the target
 * again and returns its size.
 */
using UnityEngine;

/// <summary>
/// A target in a level. It stays hidden with its collider off until the level initializes it and
/// its delay has run.
/// </summary>
public class Cluster : MonoBehaviour
{
    public ClusterSpawnPoint.ClusterType type;
    public bool isInitialized;
    public bool isFinished;
    private int size;

    private float delay;
    private float waited;
    private bool isShown;
    private Vector3[] letterPositions = new Vector3[0];

    public void Boot(float pDelay, ClusterSpawnPoint.ClusterType cType, int pSize, int pDepth)
    {
        delay = pDelay;
        type = cType;
        size = pSize;
        waited = 0;
        isShown = false;
        isInitialized = false;
        isFinished = false;
        GetComponent<Collider2D>().enabled = false;

        foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
        {
            w.depth = pDepth;
            w.alpha = 0;
        }
    }

    void Update()
    {
        // Counting starts only after isInitialized is set, and stops for good once the cluster is
        // shown or hit.
        if (isShown || !isInitialized || isFinished)
        {
            return;
        }

        waited += Time.deltaTime;
        // With a delay of 0, the cluster shows in its first Update after initialization.
        if (waited >= delay)
        {
            isShown = true;
            foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
            {
                NGUIExtension.FadeIn(w, 0.2f, 0f);
            }
            GetComponent<Collider2D>().enabled = true;
        }
    }

    /// <summary>
    /// Returns the size, which scales the explosion.
    /// </summary>
    public int Hit()
    {
        isFinished = true;
        GetComponent<Collider2D>().enabled = false;
        foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
        {
            w.alpha = 0;
        }
        return size;
    }

    public void copyLetterValues(ClusterSpawnPoint spawnPoint)
    {
        // Stores the spawn point's array reference, not a copy of the array.
        letterPositions = spawnPoint.letterPositions;
    }

    public void changeLetterTransform()
    {
        UILabel[] labels = GetComponentsInChildren<UILabel>();
        // Labels and positions pair up by index, and any extra labels or positions are left as
        // they are.
        for (int i = 0; i < labels.Length && i < letterPositions.Length; i++)
        {
            labels[i].transform.localPosition = letterPositions[i];
        }
    }
}
