/*
 * A rocket that rides a spline path until it is released, then flies straight and ends in either a
 * cluster hit or a miss. Boot stores the path and motion settings, picks sprite names and tints,
 * and gives the rocket a fresh StateMachine that starts in RocketBootState; Update and FixedUpdate
 * forward to that machine. Release raises OnTrigger. A trigger hit on a Cluster spawns pooled
 * explosions and raises OnSuccess, while leaving the view or touching an OutsideWall after release
 * raises OnFailed. isFinished keeps OnFailed from firing after a hit or a second time.
 */
using UnityEngine;

public class Rocket : MonoBehaviour, IRocket
{
    public delegate void OnRocketDelegate(Rocket pRocket);

    public enum typeRocketDefault { Normal, Double, Tripple };
    public Rocket.typeRocketDefault _rocketType;

    public GameObject shipActive;
    public GameObject shipInactive;
    public GameObject shipRing;
    public GameObject shipHex;
    
    public UISprite shipActiveSprite;
    public UISprite shipInactiveSprite;

    /// <summary>
    /// The owner sets these callbacks; each is checked for null before it is raised, and each
    /// receives this rocket.
    /// </summary>
    public OnRocketDelegate OnTrigger;
    public OnRocketDelegate OnSuccess;
    public OnRocketDelegate OnFailed;

    private StateMachine statemachine;
    [HideInInspector]
    public bool isInitialized;

    [HideInInspector]
    public float delay;
    [HideInInspector]
    public float moveSpeed;
    [HideInInspector]
    public float moveTime;
    [HideInInspector]
    public float rotationSpeed;
    [HideInInspector]
    public float moveReleaseSpeedMultiplier = .0001f;
    [HideInInspector]
    public float size = 1f;
    [HideInInspector]
    public ClusterSpawnPoint.ClusterType type;

    private string path;
    protected bool _isFocused;
    protected bool _isChild;

    private Vector3[] _path;
    [HideInInspector]
    public UISprite[] sprites;
    public UISprite activeDot;
    public UISprite InActiveDot;
    public GameLogic gl;
    public bool isReleased { get; set; }
    public bool isInteractionEnabled { get; set; }
    public bool isFinished { get; set; }
    public bool isCollided { get; set; }
    public bool isChild { get; set; }
    public int clusterSize { get; private set; }
    public bool turnedLeft { get; set; }

    public Rocket.typeRocketDefault rocketType {
        get { return _rocketType; }
    }

    public virtual bool isFocused
    {
        get { return _isFocused; }
        // Keeps exactly one of shipActive and shipInactive visible, the active one when focused or
        // already released. The ring shows only for the six rotating types and the hex only for
        // TextCluster90Degree, both only before release; an unfocused, unreleased Rotate rocket
        // shows shipInactive and shipRing.
        set
        {
            _isFocused = value;
            shipActive.SetActive(value || isReleased);
            shipInactive.SetActive(!value && !isReleased);

            shipRing.SetActive((type == ClusterSpawnPoint.ClusterType.Rotate ||
                                type == ClusterSpawnPoint.ClusterType.DoubleRotate ||
                                type == ClusterSpawnPoint.ClusterType.TrippleRotate ||
                                type == ClusterSpawnPoint.ClusterType.TextClusterRotate ||
                                type == ClusterSpawnPoint.ClusterType.TextClusterDoubleRotate ||
                                type == ClusterSpawnPoint.ClusterType.TextClusterTrippleRotate)
                                && !isReleased
                );
            
            if(shipHex != null)
            {
                shipHex.SetActive((type == ClusterSpawnPoint.ClusterType.TextCluster90Degree) && !isReleased);
            }
        }
    }

    private void Awake()
    {     
        // Sprites must be collected before MakePixelPerfect, which iterates them; gl is looked up
        // here because Boot reads the gl.BGManager colors.
        sprites = GetComponentsInChildren<UISprite>();
        MakePixelPerfect();

        GetComponent<Rigidbody2D>().Sleep();

        gl = FindObjectOfType(typeof(GameLogic)) as GameLogic;
    }

    public virtual void Boot(Vector3[] pPath, ClusterSpawnPoint.ClusterType cType, float pDelay, float pMoveTime, float pMoveSpeed, float pRotationSpeed, float pReleaseSpeedMultiplier, float pSize, int pDepth, bool pIsChild)
    {
        _path = pPath;
        type = cType;

        // The flags are reset, and type is set, before isFocused is assigned, because the
        // isFocused setter reads isReleased and type to choose which ship, ring and hex objects to
        // show.
        isReleased = false;
        isFinished = false;
        isInteractionEnabled = false;
        isFocused = false;
        isInitialized = false;
        isCollided = false;

        GetComponent<Rigidbody2D>().Sleep();

        delay = pDelay;
        moveSpeed = pMoveSpeed;
        moveTime = pMoveTime;
        moveReleaseSpeedMultiplier = pReleaseSpeedMultiplier;
        isChild = pIsChild;
        rotationSpeed = pRotationSpeed;
        size = pSize;

        // Places the rocket at the start of the path (progress 0), facing along it.
        MoveAndRotateOnSpline(0f);

        string prefixes = string.Empty;
        switch (rocketType)
        {
            case Rocket.typeRocketDefault.Double:
                prefixes = "double-";
                break;
            case Rocket.typeRocketDefault.Tripple:
                prefixes = "tripple-";
                break;
            default:
                break;
        }

        // Outside master mode the saved rocketSprite number picks the art, with remaps: a saved 5
        // on a Double rocket becomes 0, giving g_game-rocket-0-double-enabled, and on a Normal
        // rocket it becomes 6, giving g_game-rocket-6-enabled.
        if(PlayerPrefs.GetInt("MASTERMODE") == 0)
        {
            int spriteNumber = PlayerPrefs.GetInt("rocketSprite");
            if (prefixes == "double-" || prefixes == "tripple-")
            {
                if (spriteNumber == 1 || spriteNumber == 2 || spriteNumber == 5)
                {
                    spriteNumber = 0;
                }
            } else
            {
                if(spriteNumber == 5)
                {
                    spriteNumber = 6;
                }
            }

            shipActiveSprite.spriteName = "g_game-rocket-" + spriteNumber + "-" + prefixes + "enabled";
            // Both ship sprites get the enabled art here; the inactive look comes from the
            // disabled art on the first child of the inactive sprite, and the tints use the
            // background's fadeEndColor.
            shipInactiveSprite.spriteName = "g_game-rocket-" + spriteNumber + "-" + prefixes + "enabled";

            shipInactiveSprite.transform.GetChild(0).GetComponent<UISprite>().spriteName = "g_game-rocket-" + spriteNumber + "-" + prefixes + "disabled";

            shipInactiveSprite.color = gl.BGManager.fadeEndColor;
            shipRing.GetComponent<UISprite>().color = gl.BGManager.fadeEndColor;
            if (shipHex != null)
            {
                shipHex.GetComponent<UISprite>().color = gl.BGManager.fadeEndColor;
            }

            if (InActiveDot != null)
            {
                InActiveDot.GetComponent<UISprite>().color = Color.white;
            }
            if (activeDot != null)
            {
                activeDot.GetComponent<UISprite>().color = gl.BGManager.fadeEndColor;
            }
        } else
        {
            // In master mode the index from MasterIndexUtil picks the art, with enabled art on the
            // active sprite, disabled art on the inactive one, and no tinting.
            int index = MasterIndexUtil.GetIndex();
            shipActiveSprite.spriteName = "g_game-rocket-" + index + "-" + prefixes + "enabled";
            shipInactiveSprite.spriteName = "g_game-rocket-" + index + "-" + prefixes + "disabled";
        }

        // Each Boot creates a new machine, so state from an earlier use of the rocket is dropped.
        statemachine = new StateMachine();
        statemachine.ChangeState(new RocketBootState(this));
    }

    public void ReBoot(bool singleRocket)
    {
        // Restarts the existing machine, so Boot must have run first; a single rocket keeps its
        // focus, while other rockets are unfocused.
        if (singleRocket)
        {
            
        } else
        {
            isFocused = false;
        }

        statemachine.ChangeState(new RocketBootState(this));
        gameObject.SetActive(true);
    }

    public virtual void Release()
    {
        if(!isChild)
        {
            SoundEffectPlayer.Instance.PlayWithCooldown(0.03f, PrefabAudioManager.Instance.rocket, SoundEffectChannels.Rocket);
        }
        
        isReleased = true;
        // Ring and hex are hidden directly rather than through isFocused, so the ship sprites keep
        // their current state.
        shipRing.SetActive(false);

        if (shipHex != null)
        {
            shipHex.SetActive(false);
        }

        if(OnTrigger != null)
        OnTrigger(this);
    }

    public void MoveOnSpline(float pProgress)
    {
        // This local 10 shadows the moveSpeed field. Targets more than 0.1 units away are reached
        // at once; closer targets are approached by a fraction of Time.fixedDeltaTime * 10 per
        // call, for example 0.2 of the gap with a 0.02 s fixed step.
        float moveSpeed = 10f;
        Vector3 nextPos = iTween.PointOnPath(_path, pProgress);
        Vector3 nextPos2 = Vector3.Lerp(this.transform.position, nextPos, Time.fixedDeltaTime * moveSpeed);

        float distance = Vector3.Distance(nextPos, this.transform.position);
        if (distance > 0.1f)
        {
            this.transform.position = nextPos;
        } else
        {
            this.transform.position = nextPos2;
        }
    }

    public void MoveAndRotateOnSpline(float pProgress)
    {
        MoveOnSpline(pProgress);
        // Looks at a point 0.001 further along the path, then turns 90° about the local up axis,
        // which moves the old forward onto -transform.right, the axis Move flies along.
        Vector3 nextPos = iTween.PointOnPath(_path, pProgress + 0.001f);
        transform.LookAt(nextPos, Vector3.up);
        transform.Rotate(Vector3.up, 90);
    }

    public void MoveAndRotate90OnSpline(float pProgress)
    {
        MoveOnSpline(pProgress);
        Vector3 nextPos = iTween.PointOnPath(_path, pProgress + 0.001f);
        // angle is the heading in the XY plane in degrees. A Z rotation of 180 + angle would point
        // -transform.right along the path, and the extra 90 turns it to face right of travel, or
        // left when turnedLeft. Heading along +x gives Z = 90, so -right points to -y.
        float angle = Mathf.Atan2(nextPos.y - transform.position.y, nextPos.x - transform.position.x) * Mathf.Rad2Deg;
        Vector3 theDirection;

        if (!turnedLeft)
        {
            theDirection = new Vector3(0f, 0f, 180 + angle - 90);
        }
        else
        {
            theDirection = new Vector3(0f, 0f, 180 + angle + 90);
        }
        
        transform.eulerAngles = theDirection;        
    }

    public void Update()
    {
        if (statemachine != null) 
            statemachine.Update();
    }

    public void FixedUpdate()
    {
        if (statemachine != null)
            statemachine.FixedUpdate();
    }

    public void Move()
    {
        // Overwrites the value Boot set; the step works out to 2800 * 0.001 = 2.8 units per second
        // along -transform.right, about 0.047 units per frame at 60 fps.
        moveSpeed = 2800;

        transform.position += transform.right * -1 * moveSpeed * (Time.deltaTime * .001f);
    }

    public virtual void AnimateOnSpline(float pProgress)
    {
        // Normal and text types follow the path facing along it, except TextCluster90Degree, which
        // faces sideways. Rotating types take only the path position and spin about X by progress
        // times rotationSpeed; progress 0.5 with a rotationSpeed of 720 gives -360°.
        if (type == ClusterSpawnPoint.ClusterType.Normal ||
            type == ClusterSpawnPoint.ClusterType.DoubleNormal ||
            type == ClusterSpawnPoint.ClusterType.TrippleNormal ||
            type == ClusterSpawnPoint.ClusterType.TextClusterDoubleNormal ||
            type == ClusterSpawnPoint.ClusterType.TextClusterTrippleNormal ||
            type == ClusterSpawnPoint.ClusterType.TextCluster ||
            type == ClusterSpawnPoint.ClusterType.TextCluster90Degree ||
            type == ClusterSpawnPoint.ClusterType.TextCluster2Letters ||
            type == ClusterSpawnPoint.ClusterType.TextCluster3Letters
           )
        {
            if (type != ClusterSpawnPoint.ClusterType.TextCluster90Degree)
            {
                MoveAndRotateOnSpline(pProgress);
            } else
            {
                MoveAndRotate90OnSpline(pProgress);
            }
            
        }
        else
        {
            MoveOnSpline(pProgress);
            transform.eulerAngles = new Vector3(pProgress * -rotationSpeed, 270, 0);
            transform.Rotate(Vector3.up, 90f);
        }
    }

    public virtual void OnBecameInvisible()
    {
        // Only a released rocket that has neither hit nor already failed counts as a miss; setting
        // isFinished and disabling every collider makes this report only once.
        if (isReleased && !isFinished)
        {
            SetColliders(false);
            isFinished = true;
            if (OnFailed != null)
                OnFailed(this);
        }
    }

    public void OnTriggerEnter2D(Collider2D pCollider)
    {
        if (pCollider.gameObject.tag == "OutsideWall")
        {
            OnBecameInvisible();
        }
        else if (pCollider.gameObject.tag == "Cluster")
        {
            Cluster cluster = pCollider.gameObject.GetComponent<Cluster>();

            clusterSize = cluster.Hit();

            // Disabling the collider and setting isFinished stops a second hit and stops a later
            // OnBecameInvisible from reporting a miss.
            GetComponent<Collider2D>().enabled = false;
            isFinished = true;
            isCollided = true;

            // When the active block's levelMin is 98, explosions 1, 2 and 3 play at z 0, with the
            // last two offset by up to 0.12 units; otherwise a single explosion plays at z 2.
            if (gl.blockActive.levelMin == 98)
            {
                Vector3 explosionPosition1 = pCollider.transform.position;
                explosionPosition1.z = 0;

                int particleNum = 1;
                GameObject explosion = ResourcePool.Fetch("Cluster Explosion " + particleNum, explosionPosition1, Quaternion.identity);
                explosion.GetComponent<ClusterExplosion>().Run(clusterSize);


                Vector3 explosionPosition2 = explosionPosition1 + Random.insideUnitSphere * 0.12f;
                particleNum = 2;

                explosion = ResourcePool.Fetch("Cluster Explosion " + particleNum, explosionPosition2, Quaternion.identity);
                explosion.GetComponent<ClusterExplosion>().Run(clusterSize);

                Vector3 explosionPosition3 = explosionPosition1 + Random.insideUnitSphere * 0.12f;
                particleNum = 3;

                explosion = ResourcePool.Fetch("Cluster Explosion " + particleNum, explosionPosition3, Quaternion.identity);
                explosion.GetComponent<ClusterExplosion>().Run(clusterSize);

            }
            else
            {

                Vector3 explosionPosition = pCollider.transform.position;
                explosionPosition.z = 2;

                // Random.Range with int arguments excludes the upper bound, so this gives 1, 2 or
                // 3; text cluster types use the Letter3 explosion instead.
                int particleNum = Random.Range(1, 4);
                GameObject explosion;
                if (cluster.type == ClusterSpawnPoint.ClusterType.TextCluster ||
                    cluster.type == ClusterSpawnPoint.ClusterType.TextCluster90Degree ||
                    cluster.type == ClusterSpawnPoint.ClusterType.TextCluster2Letters ||
                    cluster.type == ClusterSpawnPoint.ClusterType.TextCluster3Letters ||
                    cluster.type == ClusterSpawnPoint.ClusterType.TextClusterDoubleNormal ||
                    cluster.type == ClusterSpawnPoint.ClusterType.TextClusterDoubleRotate ||
                    cluster.type == ClusterSpawnPoint.ClusterType.TextClusterRotate ||
                    cluster.type == ClusterSpawnPoint.ClusterType.TextClusterTrippleNormal ||
                    cluster.type == ClusterSpawnPoint.ClusterType.TextClusterTrippleRotate)
                {
                    explosion = ResourcePool.Fetch("Cluster Explosion Letter3", explosionPosition, Quaternion.identity);
                }
                else
                {
                    explosion = ResourcePool.Fetch("Cluster Explosion " + particleNum, explosionPosition, Quaternion.identity);
                }
                explosion.GetComponent<ClusterExplosion>().Run(clusterSize);
            }

            if (OnSuccess != null)
                OnSuccess(this);
        }
    }

    public void SetColliders(bool enabled)
    {
        Collider2D[] colliders = GetComponentsInChildren<Collider2D>();
        foreach(Collider2D c in colliders)
        {
            c.enabled = enabled;
        }
    }

    private void OnDrawGizmos()
    {
        // In edit mode a small yellow sphere marks the rocket; at all times a 2-unit line along
        // -transform.right shows its heading, green when focused.
        if (!Application.isPlaying)
        {
            Gizmos.color = Color.yellow;
            Gizmos.DrawWireSphere(transform.position, .06f);
        }

        Gizmos.color = isFocused ? Color.green : Color.red;
        Gizmos.DrawLine(transform.position, transform.position + transform.right * -1 * 2);
    }

    public void MakePixelPerfect()
    {
        foreach(UIWidget w in sprites)
        {
            w.MakePixelPerfect();
        }

    }
}
