using UnityEngine;

/// <summary>
/// What BlocksCreator needs of a spawned rocket, single or split.
/// </summary>
public interface IRocket
{
    bool turnedLeft { get; set; }

    GameObject gameObject { get; }

    void Boot(Vector3[] pPath, ClusterSpawnPoint.ClusterType cType, float pDelay, float pMoveTime, float pMoveSpeed, float pRotationSpeed, float pReleaseSpeedMultiplier, float pSize, int pDepth, bool pIsChild);
}
