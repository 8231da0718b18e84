using UnityEngine;

/// <summary>
/// A placed cluster in a level block. Double and Tripple types take their side clusters from the
/// first and second child.
/// </summary>
public class ClusterSpawnPoint : MonoBehaviour
{
    public enum ClusterType
    {
        Normal,
        Rotate,
        ClusterC,
        DoubleNormal,
        DoubleRotate,
        TrippleNormal,
        TrippleRotate,
        TextCluster,
        TextCluster90Degree,
        TextCluster2Letters,
        TextCluster3Letters,
        TextClusterRotate,
        TextClusterDoubleNormal,
        TextClusterDoubleRotate,
        TextClusterTrippleNormal,
        TextClusterTrippleRotate
    }

    public ClusterType type;
    public int clusterSize;
    public float progressFrom;
    public int sideflip90DegreeRocket;
    /// <summary>Local positions of the cluster's letter labels, in label order.</summary>
    public Vector3[] letterPositions = new Vector3[0];

    public Vector3 clusterPosition;
    public Vector3 clusterPosition1;
    public Vector3 clusterPosition2;
    public Vector3 truePosition;
    public Vector3 truePosition1;
    public Vector3 truePosition2;

    /// <summary>
    /// Takes the placed world positions. The TV layout is never used by this build, so the flag
    /// changes nothing.
    /// </summary>
    public void Refresh(bool isTV)
    {
        clusterPosition = transform.position;
        if (transform.childCount > 0)
        {
            clusterPosition1 = transform.GetChild(0).position;
        }
        if (transform.childCount > 1)
        {
            clusterPosition2 = transform.GetChild(1).position;
        }
    }
}
