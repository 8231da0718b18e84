/*
 * Builds the contents of a level block. It reads the ClusterSpawnPoint children of
 * logic.blockActive, fetches clusters and rockets from ResourcePool as children of that block,
 * boots each one with a release delay and a rising depth value, and records them in
 * logic.clusterList and logic.rocketList. Create resets the shared depthCounter to 5 and runs
 * CreateContent2, which spawns clusters, then rockets, then shows the block and signals the start
 * of the level. CreateContent, SpawnClusters and SpawnRockets follow the same path as coroutines
 * and wait one frame per spawn point. Start must find GameLogic before any other method runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds no level data of its own. Every list and tuning value is read from or written to the
/// GameLogic found in Start, and each spawn pass replaces logic.clusterList or logic.rocketList
/// with a fresh list.
/// </summary>
public class BlocksCreator : MonoBehaviour
{
    /// <summary>
    /// The scene's GameLogic, assigned once in Start. Every spawn method dereferences it, so
    /// calling one before Start has run throws a NullReferenceException.
    /// </summary>
    private GameLogic logic;

    /// <summary>
    /// Depth value passed to each booted cluster and rocket, then incremented. Create sets it to 5.
    /// With three plain clusters and one single rocket, the clusters get 5, 6 and 7 and the rocket
    /// gets 8. Rockets continue the count after the clusters because nothing resets it between the
    /// two spawn passes.
    /// </summary>
    int depthCounter;

    // Use this for initialization
    void Start()
    {
        // FindObjectOfType returns the first active GameLogic it finds, or null if there is none,
        // and the cast keeps that null. setDefault then clears any rotation on this object.
        logic = FindObjectOfType(typeof(GameLogic)) as GameLogic;
        setDefault();
    }

    /// <summary>
    /// Turns this object -90 degrees about Vector3.back, which is the same as +90 degrees about the
    /// forward z axis. setDefault undoes the turn.
    /// </summary>
    public void setTV()
    {
        //works well with both standard and tv version
        gameObject.transform.localRotation = Quaternion.AngleAxis(-90, Vector3.back);
    }

    /// <summary>
    /// An angle of 0 gives the identity rotation, so this clears any turn applied by setTV.
    /// </summary>
    public void setDefault()
    {
        gameObject.transform.localRotation = Quaternion.AngleAxis(0, Vector3.back);
    }

    public void Create()
    {
        // Starting at 5 for every level makes depth values restart with each level instead of
        // growing across levels. All creation then finishes within this frame, because
        // CreateContent2 does not yield.
        depthCounter = 5;
        Debug.Log("creating new level");
        CreateContent2();

    }

    /// <summary>
    /// Coroutine version of CreateContent2 with the same order of steps. It waits for SpawnClusters
    /// and then SpawnRockets to finish, each taking one frame per spawn point, before showing the
    /// block. It has to be run through StartCoroutine; calling it directly only builds the iterator
    /// and runs none of the steps.
    /// </summary>
    private IEnumerator CreateContent()
    {
        logic.ShowHUD();
        // Enabled before spawning: the spawn methods find points with GetComponentsInChildren,
        // which by default skips inactive objects.
        logic.blockActive.Enable();

        yield return StartCoroutine(SpawnClusters(logic.blockActive));
        yield return StartCoroutine(SpawnRockets(logic.blockActive));

        // Show and PushGameLevelBegin come last so the level starts only after every cluster and
        // rocket has been booted and listed.
        logic.blockActive.Show();
        logic.PushGameLevelBegin();
    }

    /// <summary>
    /// Synchronous creation path used by Create. The whole level is built within one frame.
    /// </summary>
    public void CreateContent2()
    {
        logic.ShowHUD();
        logic.blockActive.Enable();

        // Clusters are spawned first, so they take the lower depthCounter values and rockets take
        // the ones after them.
        SpawnClusters2(logic.blockActive);
        SpawnRockets2(logic.blockActive);

        // Same final order as the coroutine path: the block is shown, then the level-begin signal
        // is pushed.
        logic.blockActive.Show();
        logic.PushGameLevelBegin();
    }

    /// <summary>
    /// Spawns one rocket entry, or a group of entries, per spawn point, waiting one frame after
    /// each point, then makes every listed rocket ignore collisions with every other.
    /// </summary>
    public IEnumerator SpawnRockets(LevelBlock pBlock)
    {
        // A new list drops the previous level's rockets from logic.rocketList, and the collision
        // loop below covers only the rockets added here.
        logic.rocketList = new List<IRocket>();

        // Every rocket starts at the same point: the block's first path point moved two units
        // along the block's up axis.
        var spawnPosition = pBlock.path[0] + pBlock.transform.up * 2f;

        var rSpeed = pBlock.speedOffset;

        // Speed scales with the block's Distance and speedOffset. For example, Distance 10,
        // rocketMoveSpeedDefault 0.5 and speedOffset 1.2 give 6. Every rocket of the block uses
        // this one value.
        var rocketSpeed = pBlock.Distance * logic.rocketMoveSpeedDefault * rSpeed;
        var rocketSize = 1f;
        float rotationSpeed = pBlock.rotationSpeed;

        // Spawn a rocket for every child spawn point

        var spawnPoints = new List<ClusterSpawnPoint>(pBlock.GetComponentsInChildren<ClusterSpawnPoint>());

        // This list is not capped the way SpawnClusters caps its list, so rockets are made for
        // every spawn point even when fewer clusters were spawned.
        for (int i = 0; i < spawnPoints.Count; i++)
        {
            // Delay grows with the spawn point index. With rocketDelay 0.4, points 0, 1 and 2 get
            // 0, 0.4 and 0.8. All rockets of one double or triple point share their point's delay.
            float pDelay = i * logic.rocketDelay;
            var cType = spawnPoints[i].type;

            var instantiatedItem = default(GameObject);
            var rocket = default(IRocket);
            // Double and triple points get one container from the "Rocket Double" or "Rocket
            // Tripple" pool plus two or three plain rockets. A DoubleNormal point therefore adds
            // three entries to rocketList: two members booted with true and the container booted
            // further down with false.
            if (spawnPoints[i].type == ClusterSpawnPoint.ClusterType.DoubleNormal ||
                spawnPoints[i].type == ClusterSpawnPoint.ClusterType.DoubleRotate ||
                spawnPoints[i].type == ClusterSpawnPoint.ClusterType.TrippleNormal ||
                spawnPoints[i].type == ClusterSpawnPoint.ClusterType.TrippleRotate)
            {
                var rocketBranchPoolKey = spawnPoints[i].type == ClusterSpawnPoint.ClusterType.DoubleNormal ||
                                          spawnPoints[i].type == ClusterSpawnPoint.ClusterType.DoubleRotate
                    ? "Rocket Double"
                    : "Rocket Tripple";

                var rocketMultipleAmount = spawnPoints[i].type == ClusterSpawnPoint.ClusterType.DoubleNormal ||
                                                 spawnPoints[i].type == ClusterSpawnPoint.ClusterType.DoubleRotate
                    ? 2
                    : 3;

                instantiatedItem = ResourcePool.Fetch(rocketBranchPoolKey, spawnPosition, Quaternion.identity,
                    pBlock.transform);
                rocket = instantiatedItem.GetComponent<RocketMultiple>();

                // Each member rocket follows the same path from the same start with the same
                // delay. Only its depth value differs.
                for (int k = 0; k < rocketMultipleAmount; k++)
                {
                    var instantiatedMultiItem = ResourcePool.Fetch("Rocket", spawnPosition, Quaternion.identity,
                        pBlock.transform);
                    var rocketMulti = instantiatedMultiItem.GetComponent<Rocket>();
                    rocketMulti.Boot(
                        pBlock.path,
                        cType,
                        pDelay,
                        rocketSpeed,
                        logic.rocketReleaseSpeedRelease,
                        rotationSpeed,
                        logic.rocketReleaseSpeedMultiplier,
                        rocketSize,
                        depthCounter++,
                        true
                    );

                    logic.rocketList.Add(rocketMulti);
                }
            }
            //check if the cluster is of the 'text cluster type
            else if (spawnPoints[i].type == ClusterSpawnPoint.ClusterType.TextClusterDoubleNormal ||
                     spawnPoints[i].type == ClusterSpawnPoint.ClusterType.TextClusterDoubleRotate ||
                     spawnPoints[i].type == ClusterSpawnPoint.ClusterType.TextClusterTrippleNormal ||
                     spawnPoints[i].type == ClusterSpawnPoint.ClusterType.TextClusterTrippleRotate)
            {
                var rocketBranchPoolKey = spawnPoints[i].type == ClusterSpawnPoint.ClusterType.TextClusterDoubleNormal ||
                                          spawnPoints[i].type == ClusterSpawnPoint.ClusterType.TextClusterDoubleRotate
                    ? "Rocket Double"
                    : "Rocket Tripple";

                var rocketMultipleAmount =
                    spawnPoints[i].type == ClusterSpawnPoint.ClusterType.TextClusterDoubleNormal ||
                    spawnPoints[i].type == ClusterSpawnPoint.ClusterType.TextClusterDoubleRotate
                        ? 2
                        : 3;

                instantiatedItem = ResourcePool.Fetch(rocketBranchPoolKey, spawnPosition, Quaternion.identity,
                    pBlock.transform);
                rocket = instantiatedItem.GetComponent<RocketMultiple>();

                for (int k = 0; k < rocketMultipleAmount; k++)
                {
                    var instantiatedMultiItem = ResourcePool.Fetch("Rocket", spawnPosition, Quaternion.identity,
                        pBlock.transform);
                    var rocketMulti = instantiatedMultiItem.GetComponent<Rocket>();
                    rocketMulti.Boot(
                        pBlock.path,
                        cType,
                        pDelay,
                        rocketSpeed,
                        logic.rocketReleaseSpeedRelease,
                        rotationSpeed,
                        logic.rocketReleaseSpeedMultiplier,
                        rocketSize,
                        depthCounter++,
                        true
                    );

                    logic.rocketList.Add(rocketMulti);
                }
            }
            else
            {
                // Every other type gets a single plain rocket, including TextCluster,
                // TextCluster90Degree and the two- and three-letter text types.
                instantiatedItem = ResourcePool.Fetch("Rocket", spawnPosition, Quaternion.identity, pBlock.transform);
                rocket = instantiatedItem.GetComponent<Rocket>();

                // For TextCluster90Degree, any nonzero sideflip90DegreeRocket sets turnedLeft true
                // and zero sets it false. Other types leave turnedLeft as it was.
                if (cType == ClusterSpawnPoint.ClusterType.TextCluster90Degree)
                {
                    if (spawnPoints[i].sideflip90DegreeRocket != 0)
                    {
                        rocket.turnedLeft = true;
                    }
                    else
                    {
                        rocket.turnedLeft = false;
                    }
                }
            }

            // Boots the object the branch chose, either the container or the single rocket, with
            // the final flag false. Member rockets received the same flag as true.
            rocket.Boot(
                pBlock.path,
                cType,
                pDelay,
                rocketSpeed,
                logic.rocketReleaseSpeedRelease,
                rotationSpeed,
                logic.rocketReleaseSpeedMultiplier,
                rocketSize,
                depthCounter++,
                false
            );
            logic.rocketList.Add(rocket);

            // Waits one frame per spawn point, so a block with 12 points needs at least 12 frames
            // before the collision setup runs.
            yield return null;
        }

        //set the physics of the scene so that the rockets ignore collisions with eachother

        for (int i = 0; i < logic.rocketList.Count; i++)
        {
            // Each ordered pair of distinct entries gets an IgnoreCollision call. With n entries
            // that makes n*(n-1) calls, with each pair handled twice. A single DoubleNormal point
            // alone gives 3 entries and 6 calls. Containers take part too, so each entry's
            // GameObject needs a BoxCollider2D, or GetComponent returns null for it.
            var rocket = logic.rocketList[i];

            for (int j = 0; j < logic.rocketList.Count; j++)
            {
                var rocket2 = logic.rocketList[j];

                // Reference comparison skips pairing an entry with itself.
                if (rocket != rocket2)
                {

                    Physics2D.IgnoreCollision(rocket.gameObject.GetComponent<BoxCollider2D>(), rocket2.gameObject.GetComponent<BoxCollider2D>());
                }
            }
        }


        yield return null;
    }

    /// <summary>
    /// Spawns one cluster per spawn point, up to the number of shots left, plus extra side clusters
    /// for double and triple types. It waits one frame after each point.
    /// </summary>
    public IEnumerator SpawnClusters(LevelBlock pBlock)
    {
        // A new list drops the previous pass's clusters from logic.clusterList.
        logic.clusterList = new List<Cluster>();

        var spawnPoints = new List<ClusterSpawnPoint>(pBlock.GetComponentsInChildren<ClusterSpawnPoint>());

        // Caps the spawn points at the shots still left: rocketLimit 10 with rocketHits 7 keeps
        // the first 3 points. GetRange throws on a negative count, so rocketHits must not exceed
        // rocketLimit.
        var maxAmount = logic.rocketLimit - logic.rocketHits;
        var pDelay = 0f;

        // Points arrive in hierarchy order from GetComponentsInChildren, so the cap drops the last
        // ones in the hierarchy.
        spawnPoints = spawnPoints.GetRange(0, maxAmount < spawnPoints.Count ? maxAmount : spawnPoints.Count);

        for (int i = 0; i < spawnPoints.Count; i++)
        {

            //refresh the values of the cluster spawn points to what is currently being used for the mobile game
            spawnPoints[i].Refresh(false);

            // The delay is added before the first cluster, so even the first one waits one
            // clusterDelay. Each side cluster below adds another step. With clusterDelay 0.5, a
            // DoubleNormal point at index 0 gives 0.5 and 1.0, and the next point starts at 1.5.
            pDelay += logic.clusterDelay;

            // clusterSize chooses the "Cluster N" pool for plain types. Text types use fixed pool
            // keys but still pass pSize to Boot.
            var pSize = spawnPoints[i].clusterSize;
            var cType = spawnPoints[i].type;
            var spawnPosition = spawnPoints[i].clusterPosition;



            var instantiatedItem = default(GameObject);
            // Get a cluster from the pool to match the spawn point's size
            if (cType == ClusterSpawnPoint.ClusterType.TextCluster || cType == ClusterSpawnPoint.ClusterType.TextCluster90Degree)
            {
                // Single-letter text types put getClusterText(i) on every label. The index is the
                // spawn point's position in the capped list, so the spawn point order has to match
                // the order of the block's cluster texts.
                instantiatedItem = ResourcePool.Fetch("TextCluster", spawnPosition, Quaternion.identity, pBlock.transform);
                //set the values of the clusters
                instantiatedItem.GetComponent<Cluster>().copyLetterValues(spawnPoints[i]);

                foreach (var label in instantiatedItem.GetComponentsInChildren<UILabel>())
                {

                    // These logs run once per label, so a cluster with several labels logs the
                    // same pair several times.
                    Debug.Log("block used for text: " + logic.blockActive.getLevelWord());
                    Debug.Log("letter used: " + logic.blockActive.getClusterText(i));

                    label.text = logic.blockActive.getClusterText(i);

                }

                //update the placement of the letters of the cluster depending on the new values
                instantiatedItem.GetComponent<Cluster>().changeLetterTransform();

            }
            else if (cType == ClusterSpawnPoint.ClusterType.TextCluster2Letters || cType == ClusterSpawnPoint.ClusterType.TextCluster3Letters)
            {
                // Multi-letter types fill labels in GetComponentsInChildren order, with label j
                // getting letter j of text i. Labels past the text length are set to empty, so
                // text "AB" on three labels gives "A", "B" and an empty third label.
                instantiatedItem = ResourcePool.Fetch("TextClusterMulti", spawnPosition, Quaternion.identity, pBlock.transform);
                //set the values of the clusters
                instantiatedItem.GetComponent<Cluster>().copyLetterValues(spawnPoints[i]);

                int j = 0;
                foreach (var label in instantiatedItem.GetComponentsInChildren<UILabel>())
                {
                    if (logic.blockActive.getClusterText(i).Length > j)
                    {
                        label.text = logic.blockActive.getClusterLetter(i, j);
                    }
                    else
                    {
                        label.text = string.Empty;
                    }

                    

                    j++;
                }

                //update the placement of the letters of the cluster depending on the new values
                instantiatedItem.GetComponent<Cluster>().changeLetterTransform();

            }
            else if (cType == ClusterSpawnPoint.ClusterType.TextClusterDoubleNormal || cType == ClusterSpawnPoint.ClusterType.TextClusterDoubleRotate ||
                cType == ClusterSpawnPoint.ClusterType.TextClusterTrippleNormal || cType == ClusterSpawnPoint.ClusterType.TextClusterTrippleRotate ||
                cType == ClusterSpawnPoint.ClusterType.TextClusterTrippleNormal || cType == ClusterSpawnPoint.ClusterType.TextClusterTrippleRotate)
            {
                // The main cluster of a text double or triple shows letter 0 of text i. The extra
                // clusters added further down show letters 1 and 2.
                instantiatedItem = ResourcePool.Fetch("TextCluster", spawnPosition, Quaternion.identity, pBlock.transform);
                //set the values of the clusters
                instantiatedItem.GetComponent<Cluster>().copyLetterValues(spawnPoints[i]);

                foreach (var label in instantiatedItem.GetComponentsInChildren<UILabel>())
                {

                    label.text = logic.blockActive.getClusterLetter(i, 0);

                }

                //update the placement of the letters of the cluster depending on the new values
                instantiatedItem.GetComponent<Cluster>().changeLetterTransform();

            }
            else
            {
                // Plain types fetch from the pool for their size. For example, clusterSize 3 uses
                // the "Cluster 3" pool.
                instantiatedItem = ResourcePool.Fetch("Cluster " + pSize, spawnPosition, Quaternion.identity, pBlock.transform);
            }


            // Snaps the local position to whole units and sets z to zero, so (3.6, -1.2, 0.4)
            // becomes (4, -1, 0). Only the main cluster of each point goes through this step. Side
            // clusters keep their fetched positions.
            var pos = instantiatedItem.transform.localPosition;
            pos.x = Mathf.Round(pos.x);
            pos.y = Mathf.Round(pos.y);
            pos.z = 0;
            instantiatedItem.transform.localPosition = pos;

            // Set overwrites all three angles, so both branches give every main cluster a local
            // rotation of (0, 0, 270), whatever rotation this object has.
            if (cType == ClusterSpawnPoint.ClusterType.TextCluster3Letters)
            {

                var localRot = this.gameObject.transform.localEulerAngles;
                localRot.Set(0f, 0f, (270f));
                instantiatedItem.transform.localEulerAngles = localRot;

            }
            else
            {
                var localRot = this.gameObject.transform.localEulerAngles;
                localRot.Set(0f, 0f, (270f));
                instantiatedItem.transform.localEulerAngles = localRot;
            }

            // Boot receives the running delay and the next depth value. The main cluster is listed
            // before its side clusters, so when clusterDelay is positive, list order follows
            // increasing delay.
            var cluster = instantiatedItem.GetComponent<Cluster>();
            cluster.Boot(pDelay, cType, pSize, depthCounter++);
            logic.clusterList.Add(cluster);




            // Add right and left cluster to be released
            if (cType == ClusterSpawnPoint.ClusterType.DoubleNormal ||
                cType == ClusterSpawnPoint.ClusterType.DoubleRotate ||
                cType == ClusterSpawnPoint.ClusterType.TrippleNormal ||
                cType == ClusterSpawnPoint.ClusterType.TrippleRotate)
            {
                // Plain double and triple points add a second cluster at clusterPosition1 from the
                // same size pool, one clusterDelay later. It skips the rounding and rotation
                // applied to the main cluster.
                pDelay += logic.clusterDelay;

                spawnPosition = spawnPoints[i].clusterPosition1;

                instantiatedItem = ResourcePool.Fetch("Cluster " + pSize, spawnPosition, Quaternion.identity,
                    pBlock.transform);

                cluster = instantiatedItem.GetComponent<Cluster>();
                cluster.Boot(pDelay, cType, pSize, depthCounter++);
                logic.clusterList.Add(cluster);
            }

            // Add tripple cluster for tripple releases
            if (cType == ClusterSpawnPoint.ClusterType.TrippleNormal ||
                cType == ClusterSpawnPoint.ClusterType.TrippleRotate)
            {
                // Triple types add a third cluster at clusterPosition2, so a TrippleNormal point
                // adds three clusters and three delay steps in total.
                pDelay += logic.clusterDelay;

                spawnPosition = spawnPoints[i].clusterPosition2;
                instantiatedItem = ResourcePool.Fetch("Cluster " + pSize, spawnPosition, Quaternion.identity,
                    pBlock.transform);

                cluster = instantiatedItem.GetComponent<Cluster>();
                cluster.Boot(pDelay, cType, pSize, depthCounter++);
                logic.clusterList.Add(cluster);
            }




            if (cType == ClusterSpawnPoint.ClusterType.TextClusterDoubleNormal ||
                cType == ClusterSpawnPoint.ClusterType.TextClusterDoubleRotate ||
                cType == ClusterSpawnPoint.ClusterType.TextClusterTrippleNormal ||
                cType == ClusterSpawnPoint.ClusterType.TextClusterTrippleRotate)
            {
                // Text double and triple points add a TextCluster at clusterPosition1 whose labels
                // all show letter 1 of text i.
                pDelay += logic.clusterDelay;

                spawnPosition = spawnPoints[i].clusterPosition1;

                instantiatedItem = ResourcePool.Fetch("TextCluster", spawnPosition, Quaternion.identity,
                    pBlock.transform);

                foreach (var label in instantiatedItem.GetComponentsInChildren<UILabel>())
                {

                    label.text = logic.blockActive.getClusterLetter(i, 1);

                }

                cluster = instantiatedItem.GetComponent<Cluster>();
                cluster.Boot(pDelay, cType, pSize, depthCounter++);
                logic.clusterList.Add(cluster);
            }

            // Add tripple cluster for tripple releases
            if (cType == ClusterSpawnPoint.ClusterType.TextClusterTrippleNormal ||
                cType == ClusterSpawnPoint.ClusterType.TextClusterTrippleRotate)
            {
                // Text triple points add a third TextCluster at clusterPosition2 whose labels show
                // letter 2 of text i.
                pDelay += logic.clusterDelay;

                spawnPosition = spawnPoints[i].clusterPosition2;
                instantiatedItem = ResourcePool.Fetch("TextCluster", spawnPosition, Quaternion.identity,
                    pBlock.transform);

                foreach (var label in instantiatedItem.GetComponentsInChildren<UILabel>())
                {

                    label.text = logic.blockActive.getClusterLetter(i, 2);

                }

                cluster = instantiatedItem.GetComponent<Cluster>();
                cluster.Boot(pDelay, cType, pSize, depthCounter++);
                logic.clusterList.Add(cluster);
            }

            // Waits one frame per spawn point, matching SpawnRockets.
            yield return null;
        }

        yield return null;
    }


    /// <summary>
    /// Same rocket setup as SpawnRockets, run within one frame with no yields. CreateContent2 calls
    /// it after SpawnClusters2, so depth values continue from the clusters.
    /// </summary>
    public void SpawnRockets2(LevelBlock pBlock)
    {
        logic.rocketList = new List<IRocket>();

        // Shared start point for all rockets: two units along the block's up axis from path[0].
        var spawnPosition = pBlock.path[0] + pBlock.transform.up * 2f;

        var rSpeed = pBlock.speedOffset;

        // Same speed formula as SpawnRockets: Distance times rocketMoveSpeedDefault times
        // speedOffset.
        var rocketSpeed = pBlock.Distance * logic.rocketMoveSpeedDefault * rSpeed;
        var rocketSize = 1f;
        float rotationSpeed = pBlock.rotationSpeed;

        // Spawn a rocket for every child spawn point

        var spawnPoints = new List<ClusterSpawnPoint>(pBlock.GetComponentsInChildren<ClusterSpawnPoint>());

        for (int i = 0; i < spawnPoints.Count; i++)
        {
            // With rocketDelay 0.4, the third spawn point (i = 2) releases at 0.8. Every member of
            // a double or triple shares that value.
            float pDelay = i * logic.rocketDelay;
            var cType = spawnPoints[i].type;

            var instantiatedItem = default(GameObject);
            var rocket = default(IRocket);
            // A double or triple point lists the container and two or three member rockets. A
            // TrippleRotate point therefore adds four entries to rocketList.
            if (spawnPoints[i].type == ClusterSpawnPoint.ClusterType.DoubleNormal ||
                spawnPoints[i].type == ClusterSpawnPoint.ClusterType.DoubleRotate ||
                spawnPoints[i].type == ClusterSpawnPoint.ClusterType.TrippleNormal ||
                spawnPoints[i].type == ClusterSpawnPoint.ClusterType.TrippleRotate)
            {
                var rocketBranchPoolKey = spawnPoints[i].type == ClusterSpawnPoint.ClusterType.DoubleNormal ||
                                          spawnPoints[i].type == ClusterSpawnPoint.ClusterType.DoubleRotate
                    ? "Rocket Double"
                    : "Rocket Tripple";

                var rocketMultipleAmount = spawnPoints[i].type == ClusterSpawnPoint.ClusterType.DoubleNormal ||
                                                 spawnPoints[i].type == ClusterSpawnPoint.ClusterType.DoubleRotate
                    ? 2
                    : 3;

                instantiatedItem = ResourcePool.Fetch(rocketBranchPoolKey, spawnPosition, Quaternion.identity,
                    pBlock.transform);
                rocket = instantiatedItem.GetComponent<RocketMultiple>();

                for (int k = 0; k < rocketMultipleAmount; k++)
                {
                    var instantiatedMultiItem = ResourcePool.Fetch("Rocket", spawnPosition, Quaternion.identity,
                        pBlock.transform);
                    var rocketMulti = instantiatedMultiItem.GetComponent<Rocket>();
                    rocketMulti.Boot(
                        pBlock.path,
                        cType,
                        pDelay,
                        rocketSpeed,
                        logic.rocketReleaseSpeedRelease,
                        rotationSpeed,
                        logic.rocketReleaseSpeedMultiplier,
                        rocketSize,
                        depthCounter++,
                        true
                    );

                    logic.rocketList.Add(rocketMulti);
                }
            }
            //check if the cluster is of the 'text cluster type
            else if (spawnPoints[i].type == ClusterSpawnPoint.ClusterType.TextClusterDoubleNormal ||
                     spawnPoints[i].type == ClusterSpawnPoint.ClusterType.TextClusterDoubleRotate ||
                     spawnPoints[i].type == ClusterSpawnPoint.ClusterType.TextClusterTrippleNormal ||
                     spawnPoints[i].type == ClusterSpawnPoint.ClusterType.TextClusterTrippleRotate)
            {
                var rocketBranchPoolKey = spawnPoints[i].type == ClusterSpawnPoint.ClusterType.TextClusterDoubleNormal ||
                                          spawnPoints[i].type == ClusterSpawnPoint.ClusterType.TextClusterDoubleRotate
                    ? "Rocket Double"
                    : "Rocket Tripple";

                var rocketMultipleAmount =
                    spawnPoints[i].type == ClusterSpawnPoint.ClusterType.TextClusterDoubleNormal ||
                    spawnPoints[i].type == ClusterSpawnPoint.ClusterType.TextClusterDoubleRotate
                        ? 2
                        : 3;

                instantiatedItem = ResourcePool.Fetch(rocketBranchPoolKey, spawnPosition, Quaternion.identity,
                    pBlock.transform);
                rocket = instantiatedItem.GetComponent<RocketMultiple>();

                for (int k = 0; k < rocketMultipleAmount; k++)
                {
                    var instantiatedMultiItem = ResourcePool.Fetch("Rocket", spawnPosition, Quaternion.identity,
                        pBlock.transform);
                    var rocketMulti = instantiatedMultiItem.GetComponent<Rocket>();
                    rocketMulti.Boot(
                        pBlock.path,
                        cType,
                        pDelay,
                        rocketSpeed,
                        logic.rocketReleaseSpeedRelease,
                        rotationSpeed,
                        logic.rocketReleaseSpeedMultiplier,
                        rocketSize,
                        depthCounter++,
                        true
                    );

                    logic.rocketList.Add(rocketMulti);
                }
            }
            else
            {
                instantiatedItem = ResourcePool.Fetch("Rocket", spawnPosition, Quaternion.identity, pBlock.transform);
                rocket = instantiatedItem.GetComponent<Rocket>();

                // Any nonzero sideflip90DegreeRocket sets turnedLeft true, and zero sets it false.
                // Only TextCluster90Degree points reach this check.
                if (cType == ClusterSpawnPoint.ClusterType.TextCluster90Degree)
                {
                    if (spawnPoints[i].sideflip90DegreeRocket != 0)
                    {
                        rocket.turnedLeft = true;
                    }
                    else
                    {
                        rocket.turnedLeft = false;
                    }
                }
            }

            // Boots the container or the single rocket with the final flag false, after any
            // members were booted with true.
            rocket.Boot(
                pBlock.path,
                cType,
                pDelay,
                rocketSpeed,
                logic.rocketReleaseSpeedRelease,
                rotationSpeed,
                logic.rocketReleaseSpeedMultiplier,
                rocketSize,
                depthCounter++,
                false
            );
            logic.rocketList.Add(rocket);
        }

        //set the physics of the scene so that the rockets ignore collisions with eachother

        for (int i = 0; i < logic.rocketList.Count; i++)
        {
            // Pairs every two distinct entries, containers included, in both orders. With 5
            // entries that is 20 IgnoreCollision calls.
            var rocket = logic.rocketList[i];

            for (int j = 0; j < logic.rocketList.Count; j++)
            {
                var rocket2 = logic.rocketList[j];

                if (rocket != rocket2)
                {

                    Physics2D.IgnoreCollision(rocket.gameObject.GetComponent<BoxCollider2D>(), rocket2.gameObject.GetComponent<BoxCollider2D>());
                }
            }
        }
    }

    /// <summary>
    /// Single-frame cluster pass that differs from SpawnClusters in these ways: it caps at 100
    /// points instead of the shots left, reads truePosition fields for main and text side clusters,
    /// scales positions on one display size, and turns text clusters against the block's rotation
    /// instead of setting 270.
    /// </summary>
    public void SpawnClusters2(LevelBlock pBlock)
    {
        logic.clusterList = new List<Cluster>();

        var spawnPoints = new List<ClusterSpawnPoint>(pBlock.GetComponentsInChildren<ClusterSpawnPoint>());

        // A fixed cap of 100 keeps the first 100 points, the same cap getTrueClusterPosition uses,
        // so both methods work on the same points.
        var maxAmount = 100;
        var pDelay = 0f;

        spawnPoints = spawnPoints.GetRange(0, maxAmount < spawnPoints.Count ? maxAmount : spawnPoints.Count);

        for (int i = 0; i < spawnPoints.Count; i++)
        {

            //refresh the values of the cluster spawn points to what is currently being used for the mobile game
            spawnPoints[i].Refresh(false);

            pDelay += logic.clusterDelay;

            // pSize stays 0, so every plain cluster here comes from the "Cluster 0" pool and Boot
            // gets size 0, whatever clusterSize the point holds.
            var pSize = 0;
            var cType = spawnPoints[i].type;
            // Reads truePosition rather than clusterPosition, even though Refresh has just run on
            // this point.
            var spawnPosition = spawnPoints[i].truePosition;

            // & binds tighter than &&, so the test means: first display height from 2430 to 2440
            // and width from 1120 to 1140 pixels. Only then are positions scaled by
            // iPhoneXPlacementFix. The same test guards each spawn position below.
            if(Display.displays[0].systemHeight >= 2430  & Display.displays[0].systemHeight <= 2440 &&
                    Display.displays[0].systemWidth >= 1120 & Display.displays[0].systemWidth <= 1140)
            {
                spawnPosition = iPhoneXPlacementFix(spawnPosition);
            }


            var instantiatedItem = default(GameObject);
            // Get a cluster from the pool to match the spawn point's size
            if (cType == ClusterSpawnPoint.ClusterType.TextCluster || cType == ClusterSpawnPoint.ClusterType.TextCluster90Degree || cType == ClusterSpawnPoint.ClusterType.TextClusterRotate)
            {
                instantiatedItem = ResourcePool.Fetch("TextCluster", spawnPosition, Quaternion.identity, pBlock.transform);
                //set the values of the clusters
                instantiatedItem.GetComponent<Cluster>().copyLetterValues(spawnPoints[i]);

                foreach (var label in instantiatedItem.GetComponentsInChildren<UILabel>())
                {

                    Debug.Log("block used for text: " + logic.blockActive.getLevelWord());
                    Debug.Log("letter used: " + logic.blockActive.getClusterText(i));

                    label.text = logic.blockActive.getClusterText(i);

                }

                //update the placement of the letters of the cluster depending on the new values
                instantiatedItem.GetComponent<Cluster>().changeLetterTransform();

                // Sets local z to 360 minus the block's z and keeps the block's x and y. A block
                // at z 90 gives the cluster 270, and the two add up to a full turn relative to the
                // block's parent.
                var pivots = pBlock.transform.localRotation.eulerAngles;
                pivots.Set(pivots.x, pivots.y, 360f - pivots.z);
                instantiatedItem.transform.localEulerAngles = pivots;

            }
            else if (cType == ClusterSpawnPoint.ClusterType.TextCluster2Letters || cType == ClusterSpawnPoint.ClusterType.TextCluster3Letters)
            {
                // Same letter filling as SpawnClusters: label j gets letter j of text i, and
                // labels past the text length are set to empty.
                instantiatedItem = ResourcePool.Fetch("TextClusterMulti", spawnPosition, Quaternion.identity, pBlock.transform);
                //set the values of the clusters
                instantiatedItem.GetComponent<Cluster>().copyLetterValues(spawnPoints[i]);

                int j = 0;
                foreach (var label in instantiatedItem.GetComponentsInChildren<UILabel>())
                {
                    if (logic.blockActive.getClusterText(i).Length > j)
                    {
                        label.text = logic.blockActive.getClusterLetter(i, j);
                    }
                    else
                    {
                        label.text = string.Empty;
                    }



                    j++;
                }

                //update the placement of the letters of the cluster depending on the new values
                instantiatedItem.GetComponent<Cluster>().changeLetterTransform();

                var pivots = pBlock.transform.localRotation.eulerAngles;
                // Logs the block rotation before and after the z adjustment.
                Debug.Log("rotation of level: " + pivots);
                pivots.Set(pivots.x, pivots.y, 360f - pivots.z);
                Debug.Log("rotation for adjustment: " + pivots);
                instantiatedItem.transform.localEulerAngles = pivots;

            }
            else if (cType == ClusterSpawnPoint.ClusterType.TextClusterDoubleNormal || cType == ClusterSpawnPoint.ClusterType.TextClusterDoubleRotate ||
                cType == ClusterSpawnPoint.ClusterType.TextClusterTrippleNormal || cType == ClusterSpawnPoint.ClusterType.TextClusterTrippleRotate ||
                cType == ClusterSpawnPoint.ClusterType.TextClusterTrippleNormal || cType == ClusterSpawnPoint.ClusterType.TextClusterTrippleRotate)
            {
                // Main cluster of a text double or triple, showing letter 0. Its side clusters
                // further down show letters 1 and 2.
                instantiatedItem = ResourcePool.Fetch("TextCluster", spawnPosition, Quaternion.identity, pBlock.transform);
                //set the values of the clusters
                instantiatedItem.GetComponent<Cluster>().copyLetterValues(spawnPoints[i]);

                foreach (var label in instantiatedItem.GetComponentsInChildren<UILabel>())
                {

                    label.text = logic.blockActive.getClusterLetter(i, 0);

                }

                //update the placement of the letters of the cluster depending on the new values
                instantiatedItem.GetComponent<Cluster>().changeLetterTransform();

                var pivots = pBlock.transform.localRotation.eulerAngles;
                Debug.Log("rotation of level: " + pivots);
                pivots.Set(pivots.x, pivots.y, 360f - pivots.z);
                Debug.Log("rotation for adjustment: " + pivots);
                instantiatedItem.transform.localEulerAngles = pivots;

            }
            else
            {
                // With pSize fixed at 0, this always fetches from "Cluster 0".
                instantiatedItem = ResourcePool.Fetch("Cluster " + pSize, spawnPosition, Quaternion.identity, pBlock.transform);
            }


            // Rounds the main cluster's local x and y to whole units and zeroes z, as in
            // SpawnClusters. (2.5, 1.4, 3) becomes (2, 1, 0) because Mathf.Round rounds halves to
            // even.
            var pos = instantiatedItem.transform.localPosition;
            pos.x = Mathf.Round(pos.x);
            pos.y = Mathf.Round(pos.y);
            pos.z = 0;
            instantiatedItem.transform.localPosition = pos;

            // Every main cluster is booted with size 0 and the next depth value.
            var cluster = instantiatedItem.GetComponent<Cluster>();
            cluster.Boot(pDelay, cType, pSize, depthCounter++);
            logic.clusterList.Add(cluster);

            // Add right and left cluster to be released
            if (cType == ClusterSpawnPoint.ClusterType.DoubleNormal ||
                cType == ClusterSpawnPoint.ClusterType.DoubleRotate ||
                cType == ClusterSpawnPoint.ClusterType.TrippleNormal ||
                cType == ClusterSpawnPoint.ClusterType.TrippleRotate)
            {
                pDelay += logic.clusterDelay;

                // The plain Double and Tripple side clusters use clusterPosition1 with the same
                // screen-size correction as the main cluster and the text variants below.
                spawnPosition = spawnPoints[i].clusterPosition1;

                if (Display.displays[0].systemHeight >= 2430 & Display.displays[0].systemHeight <= 2440 &&
                    Display.displays[0].systemWidth >= 1120 & Display.displays[0].systemWidth <= 1140)
                {
                    spawnPosition = iPhoneXPlacementFix(spawnPosition);
                }

                instantiatedItem = ResourcePool.Fetch("Cluster " + pSize, spawnPosition, Quaternion.identity,
                    pBlock.transform);

                cluster = instantiatedItem.GetComponent<Cluster>();
                cluster.Boot(pDelay, cType, pSize, depthCounter++);
                logic.clusterList.Add(cluster);
            }

            // Add tripple cluster for tripple releases
            if (cType == ClusterSpawnPoint.ClusterType.TrippleNormal ||
                cType == ClusterSpawnPoint.ClusterType.TrippleRotate)
            {
                // The triple's third plain cluster uses clusterPosition2, scaled on the matching
                // display like the others.
                pDelay += logic.clusterDelay;

                spawnPosition = spawnPoints[i].clusterPosition2;

                if (Display.displays[0].systemHeight >= 2430 & Display.displays[0].systemHeight <= 2440 &&
                    Display.displays[0].systemWidth >= 1120 & Display.displays[0].systemWidth <= 1140)
                {
                    spawnPosition = iPhoneXPlacementFix(spawnPosition);
                }
                instantiatedItem = ResourcePool.Fetch("Cluster " + pSize, spawnPosition, Quaternion.identity,
                    pBlock.transform);

                cluster = instantiatedItem.GetComponent<Cluster>();
                cluster.Boot(pDelay, cType, pSize, depthCounter++);
                logic.clusterList.Add(cluster);
            }




            if (cType == ClusterSpawnPoint.ClusterType.TextClusterDoubleNormal ||
                cType == ClusterSpawnPoint.ClusterType.TextClusterDoubleRotate ||
                cType == ClusterSpawnPoint.ClusterType.TextClusterTrippleNormal ||
                cType == ClusterSpawnPoint.ClusterType.TextClusterTrippleRotate)
            {
                pDelay += logic.clusterDelay;

                // Text side clusters read truePosition1 and truePosition2, unlike the plain side
                // clusters above, which read clusterPosition1 and clusterPosition2.
                spawnPosition = spawnPoints[i].truePosition1;

                if (Display.displays[0].systemHeight >= 2430 & Display.displays[0].systemHeight <= 2440 &&
                    Display.displays[0].systemWidth >= 1120 & Display.displays[0].systemWidth <= 1140)
                {
                    spawnPosition = iPhoneXPlacementFix(spawnPosition);
                }

                instantiatedItem = ResourcePool.Fetch("TextCluster", spawnPosition, Quaternion.identity,
                    pBlock.transform);

                foreach (var label in instantiatedItem.GetComponentsInChildren<UILabel>())
                {

                    // Letter 1 of text i goes on every label of this side cluster.
                    label.text = logic.blockActive.getClusterLetter(i, 1);

                }

                cluster = instantiatedItem.GetComponent<Cluster>();
                cluster.Boot(pDelay, cType, pSize, depthCounter++);
                logic.clusterList.Add(cluster);
            }

            // Add tripple cluster for tripple releases
            if (cType == ClusterSpawnPoint.ClusterType.TextClusterTrippleNormal ||
                cType == ClusterSpawnPoint.ClusterType.TextClusterTrippleRotate)
            {
                pDelay += logic.clusterDelay;

                spawnPosition = spawnPoints[i].truePosition2;

                if (Display.displays[0].systemHeight >= 2430 & Display.displays[0].systemHeight <= 2440 &&
                    Display.displays[0].systemWidth >= 1120 & Display.displays[0].systemWidth <= 1140)
                {
                    spawnPosition = iPhoneXPlacementFix(spawnPosition);
                }

                instantiatedItem = ResourcePool.Fetch("TextCluster", spawnPosition, Quaternion.identity,
                    pBlock.transform);

                foreach (var label in instantiatedItem.GetComponentsInChildren<UILabel>())
                {

                    // Letter 2 of text i goes on every label of the third text cluster.
                    label.text = logic.blockActive.getClusterLetter(i, 2);

                }

                cluster = instantiatedItem.GetComponent<Cluster>();
                cluster.Boot(pDelay, cType, pSize, depthCounter++);
                logic.clusterList.Add(cluster);
            }
        }
    }


    /// <summary>
    /// Divides x and y by two separate constants and keeps z, so (12, 6.4, 0) becomes about (10.01,
    /// 5.03, 0). The Vector3 argument is a struct copy, and a new value is returned.
    /// </summary>
    public Vector3 iPhoneXPlacementFix(Vector3 oldPlacement)
    {
        Vector3 newPlacement = oldPlacement;

        float xPlacementChange = 1.19863f;
        float yPlacementChange = 1.2728443f;

        newPlacement.Set(newPlacement.x / xPlacementChange, newPlacement.y / yPlacementChange, newPlacement.z);

        return newPlacement;
    }

    /// <summary>
    /// Copies each spawn point's clusterPosition, clusterPosition1 and clusterPosition2 into
    /// truePosition, truePosition1 and truePosition2 after a Refresh, for at most the first 100
    /// points. SpawnClusters2 reads them, so this copy has to run first.
    /// </summary>
    public void getTrueClusterPosition(LevelBlock pBlock)
    {
        var spawnPoints = new List<ClusterSpawnPoint>(pBlock.GetComponentsInChildren<ClusterSpawnPoint>());

        var maxAmount = 100;

        // Same cap and order as SpawnClusters2, so exactly the points it reads get their
        // truePosition fields set here.
        spawnPoints = spawnPoints.GetRange(0, maxAmount < spawnPoints.Count ? maxAmount : spawnPoints.Count);

        for (int i = 0; i < spawnPoints.Count; i++)
        {

            //refresh the values of the cluster spawn points to what is currently being used for the mobile game
            spawnPoints[i].Refresh( false);

            spawnPoints[i].truePosition = spawnPoints[i].clusterPosition;
            spawnPoints[i].truePosition1 = spawnPoints[i].clusterPosition1;
            spawnPoints[i].truePosition2 = spawnPoints[i].clusterPosition2;

        }
    }

    /// <summary>
    /// Enumerates logic.clusterList and does nothing with each cluster. The list has to be assigned
    /// by a spawn pass first, because foreach over a null list throws.
    /// </summary>
    public void resetAllLetters()
    {
        foreach (Cluster cluster in logic.clusterList)
        {
        }
    }


    //---------------------------------------------------- PRIVATES------------------------------------------------------

    private int _testSort(ClusterSpawnPoint pItem1, ClusterSpawnPoint pItem2)
    {
        // Orders spawn points by ascending progressFrom, in the shape List.Sort accepts as a
        // Comparison. Comparing 0.2 with 0.5 returns a negative value, which puts the first point
        // earlier.
        return pItem1.progressFrom.CompareTo(pItem2.progressFrom);
    }
}
