/*
 * Holds one level's path and settings and runs its show and hide sequence. The path is sampled
 * from the attached RageSpline into world-space points on each enable, and its summed length
 * drives show timing. ShowNow claims a free background line and lowers the plate. It then
 * snapshots GameLogic's clusters and rockets, switches them on and listens for rocket triggers to
 * launch child rockets and trails. HideNow, or InstantDestroy without delays, finishes those
 * objects, returns pooled ones and frees the line, using fields ShowNow filled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelBlock : MonoBehaviour
{

#region Data

	/// <summary>
	/// The friend lookup in ShowNow reads the range of logic.blockActive, which need not be this
	/// block.
	/// </summary>
	public int levelMin = 1;

	public int levelMax = 100;

	public bool eShowRocket = true;
	public bool eShowLine = true;
	public float timeLimit = 100.0f;
	public float currentLeveltimerCountDown = 100;
	[SerializeField]
	float _rotationSpeed = 720.0f;

	[SerializeField]
	float _speedOffset = 1.0f;

	[SerializeField]
	float _rocketSize = 1.0f;

	/// <summary>
	/// Spline parameter where UpdatePath starts sampling; _lineEnd is where it stops, so the
	/// defaults sample from 0 up to 0.9.
	/// </summary>
	[SerializeField]
	float _lineBegin = 0f;


	[SerializeField]
	float _lineEnd = 0.9f;

	[SerializeField]
	float _rotationSpeedTV = 720.0f;

	[SerializeField]
	float _speedOffsetTV = 1.0f;

	[SerializeField]
	float _rocketSizeTV = 1.0f;

	[SerializeField]
	float _lineBeginTV = 0f;


	[SerializeField]
	float _lineEndTV = 0.9f;


	#region Text Variables
	[SerializeField]
	public string cluster0Text = string.Empty;

	[SerializeField]
	public string cluster1Text = string.Empty;

	[SerializeField]
	public string cluster2Text = string.Empty;

	[SerializeField]
	public string cluster3Text = string.Empty;

	[SerializeField]
	public string cluster4Text = string.Empty;

	[SerializeField]
	public string cluster5Text = string.Empty;

	[SerializeField]
	public string cluster6Text = string.Empty;

	/// <summary>
	/// Maps indices 0–6 to the seven cluster fields; any other index returns the marker text HUH?.
	/// </summary>
	public string getClusterText (int clusterNum)
	{
		if (clusterNum == 0) {
			return cluster0Text;
		} else if (clusterNum == 1) {
			return cluster1Text;
		} else if (clusterNum == 2) {
			return cluster2Text;
		} else if (clusterNum == 3) {
			return cluster3Text;
		} else if (clusterNum == 4) {
			return cluster4Text;
		} else if (clusterNum == 5) {
			return cluster5Text;
		} else if (clusterNum == 6) {
			return cluster6Text;
		} else {
			return "HUH?";
		}
	}
	
	/// <summary>
	/// Returns one character as a string, e.g. cluster 1 holding AB with index 1 gives B; an index
	/// outside the text throws IndexOutOfRangeException.
	/// </summary>
	public string getClusterLetter (int clusterNum, int stringIndex)
	{
		if (clusterNum == 0) {
			return cluster0Text.ToCharArray () [stringIndex].ToString ();
		} else if (clusterNum == 1) {
			return cluster1Text.ToCharArray () [stringIndex].ToString ();
		} else if (clusterNum == 2) {
			return cluster2Text.ToCharArray () [stringIndex].ToString ();
		} else if (clusterNum == 3) {
			return cluster3Text.ToCharArray () [stringIndex].ToString ();
		} else if (clusterNum == 4) {
			return cluster4Text.ToCharArray () [stringIndex].ToString ();
		} else if (clusterNum == 5) {
			return cluster5Text.ToCharArray () [stringIndex].ToString ();
		} else if (clusterNum == 6) {
			return cluster6Text.ToCharArray () [stringIndex].ToString ();
		} else {
			return "HUH?";
		}
	}
	
	public string getLevelWord ()
	{
		// Joins all seven clusters in order, so AB, empty and C give ABC; when all are empty the
		// result is NO WORD.
		string word = string.Empty + cluster0Text + cluster1Text + cluster2Text + cluster3Text + cluster4Text + cluster5Text + cluster6Text;
		if (word == string.Empty) {
			return "NO WORD";
		} else {
			return word;
		}
	}

#endregion Text Variables

	public string textCluster0 {
		get {
			return cluster0Text;
		}
		set {
			cluster0Text = value;
		}
	}
#endregion Data

#region Events

	/// <summary>
	/// onShow fires at the start of ShowNow and onHide at the start of HideNow, before any waiting.
	/// </summary>
	public delegate void DisplayEvent ();

	public event DisplayEvent onShow;

	public event DisplayEvent onHide;

#endregion Events

#region Built-in

	void OnEnable ()
	{
		// Resampling on each enable keeps the path in step with the spline and the block's current
		// transform.
		UpdatePath ();
	}
#endregion Built-in
	Backgrounds bgBase;
	BackgroundItem bgItem;
	public BackgroundPlate bgPlate;
	float levelStartTime;
	FriendNameDisplay friendNameDisplay;
	void Awake ()
	{
		bgBase = FindObjectOfType(typeof(Backgrounds)) as Backgrounds;
		friendNameDisplay = FindObjectOfType(typeof(FriendNameDisplay)) as FriendNameDisplay;
	}
#region Getters/Setters
	RageSpline _spline;
	public RageSpline spline
	{
		get {
			if (_spline == null)
					_spline = GetComponent<RageSpline>();
			return _spline;
		}
	}
	
	GameLogic _logic;
	public GameLogic logic
	{
		get {
			if (_logic == null)
					_logic = FindObjectOfType(typeof(GameLogic)) as GameLogic;
			return _logic;
		}
	}
	
	Vector3[] _path;
	public Vector3[] path
	{
		get {
			// Built on first read, and rebuilt on every read while it holds fewer than 10 points.
			if (_path == null || _path.Length < 10)
					UpdatePath();
			return _path;
		}
	}

	public int nameNumber ()
	{
		// Expects a name whose second space-separated word is an integer, so Block 7 gives 7;
		// without a second word this throws IndexOutOfRangeException, and a non-number throws
		// FormatException.
		string[] nameString = name.Split (' ');
				int nameNum = int.Parse (nameString [1]);
		return nameNum;
	}

	float _distance;
	/// <summary>
	/// Stays 0 until CalculateDistance runs, and ShowNow derives its rocket delay from it.
	/// </summary>
	public float Distance
	{
		get {
			return _distance;
		}
	}
	public float rotationSpeed
	{
		get {
			return _rotationSpeed;
		}
		set {
			_rotationSpeed = value;
		}
	}
	
	public float rocketSize
	{
		get {
			return _rocketSize;
		}
		set {
			_rocketSize = value;
		}
	}
	
	public float speedOffset
	{
		get {
			return _speedOffset;
		}
		set {
			_speedOffset = value;
		}
	}
	
	public float lineBegin
	{
		get {
			return _lineBegin;
		}
		set {
			_lineBegin = value;
		}
	}
	
	public float lineEnd
	{
		get {
			return _lineEnd;
		}
		set {
			_lineEnd = value;
		}
	}
	
	
	public float rotationSpeedTV
	{
		get {
			return _rotationSpeedTV;
		}
		set {
			_rotationSpeedTV = value;
		}
	}
	
	public float rocketSizeTV
	{
		get {
			return _rocketSizeTV;
		}
		set {
			_rocketSizeTV = value;
		}
	}
	
	public float speedOffsetTV
	{
		get {
			return _speedOffsetTV;
		}
		set {
			_speedOffsetTV = value;
		}
	}
	
	public float lineBeginTV
	{
		get {
			return _lineBeginTV;
		}
		set {
			_lineBeginTV = value;
		}
	}
	
	public float lineEndTV
	{
		get {
			return _lineEndTV;
		}
		set {
			_lineEndTV = value;
		}
	}
#endregion Getters/Setters

#region Functionality

	public void UpdatePath ()
	{
		// The spline is sampled every 0.001 of its parameter, but a point is kept only once it
		// lies more than 0.015 units from the last kept one, giving roughly even spacing; a 0 to
		// 0.9 range means about 900 samples.
		float step = 0.015f;
		float inc = 0.001f;
		
		float _min = lineBegin;
		float _max = lineEnd;
		
		List<Vector3> newPath = new List<Vector3>();
		// TransformPoint puts points in world space at sampling time; the last sample lies just
		// below the end parameter and is kept only if it passes the spacing test.
		newPath.Add (transform.TransformPoint(spline.spline.GetPoint(_min)));
		
		Vector3 curr = newPath[0];
		
		while (_min < _max){
			Vector3 pt = transform.TransformPoint(spline.spline.GetPoint(_min));
			
			float dist = Vector3.Distance(curr, pt);
			
			if (dist > step) {
				newPath.Add(pt);
				curr = pt;
			}
			
			_min += inc;
		}
		_path = newPath.ToArray ();
	}

	public void UpdateClusters ()
	{
		
		// Refreshes each active spawn point below the block, then recomputes Distance from the
		// current path.
		ClusterSpawnPoint[] spawnPoints = GetComponentsInChildren<ClusterSpawnPoint> ();
		foreach (ClusterSpawnPoint node in spawnPoints) {
		
			node.Refresh (false);
			
		}
		
		CalculateDistance ();
		
	}
	
	public void CalculateDistance ()
	{
		_distance = 0;
		// Sums segment lengths, e.g. points (0,0,0), (0,3,0), (4,3,0) give 3 + 4 = 7; a one-point
		// path gives 0.
		for (int i = 1; i < path.Length; i++) {
			_distance += Vector3.Distance (path [i], path [i - 1]);
		}
	}
#endregion Functionality

#region Transition

	void Update ()
	{

		// This component calls the spline timer's Update only while a transition flag is set.
		if (inTransition || outTransition) {
			if (_splineAlpha != null) {
				_splineAlpha.Update ();

				if (_splineAlpha.isComplete) {
					return;
				}
			}
		}
	}
	
	public bool inTransition = false;
	public bool outTransition = false;
	
	AnimationTimer _transition;
	AnimationTimer _splineAlpha;
	
	public void Show ()
	{
		inTransition = true;
		StartCoroutine (ShowNow ());
	}
	
	Cluster[] blockClusters;
	IRocket[] blockRockets;
	List<RocketTrail> trails;
	Transform trailParent;
	public IEnumerator ShowNow ()
	{
		// Looked up by name once and cached; an active object named Trails must exist or this
		// throws.
		if (trailParent == null)
			trailParent = GameObject.Find ("Trails").transform;
		
		if (onShow != null)
			onShow ();
		
		levelStartTime = Time.time;
		
		// GetBackground returns null while every line is taken, so each level must free its line
		// on hide.
		bgItem = bgBase.GetBackground ();
		// Shows the claimed line's renderer; the line stays claimed until Disable runs in HideNow
		// or InstantDestroy.
		bgItem.Enable ();
		
		bgPlate = FindObjectOfType (typeof(BackgroundPlate)) as BackgroundPlate;
				
		
		trails = new List<RocketTrail> ();
		
		yield return new WaitForSeconds (0.5f); // time after new bg plate up - before things move
		
		
		// Example: a 10-unit path gives splineW 4 and splineL 3, so rockets start 1.5 seconds
		// after the clusters.
		float splineT = Distance;
		float splineW = splineT * .4f;
		float splineL = (splineT - splineW) * 0.5f;
			
		_splineAlpha = new AnimationTimer (0.5f, 0);
		
		bgPlate.Hide ();
		
		yield return new WaitForSeconds (0.5f); // time after past bg plate down - before things move
		
				
		// ToArray copies the current lists, so later cleanup works on this level's objects even if
		// GameLogic's lists change.
		blockClusters = logic.clusterList.ToArray ();

		blockRockets = logic.rocketList.ToArray ();
		foreach (Cluster c in blockClusters) {
			c.isInitialized = true;
		}
		yield return new WaitForSeconds (splineL / 2);
		// foreach casts each IRocket to Rocket and throws for any other implementation; the
		// trigger handler added here is removed in HideNow and InstantDestroy.
		foreach (Rocket r in blockRockets) {
			r.isInitialized = true;
			r.OnTrigger += OnRocketTrigger;
		}
		inTransition = false;


		while (!_splineAlpha.isComplete) {
			yield return null;	
		}

		SocialLogicHighscoreItem friendItem = LeadboardList.Instance.GetFriend (logic.blockActive.levelMin, logic.blockActive.levelMax);
		if (friendItem != null) {
			friendNameDisplay.Show (friendItem);
		} 

	}
	
	public void Hide ()
	{
		outTransition = true;
		StartCoroutine (HideNow ());
	}
	
	IEnumerator HideNow ()
	{
		if (onHide != null)
			onHide ();

		yield return new WaitForSeconds (0.1f);
				GameLogic g = FindObjectOfType (typeof(GameLogic)) as GameLogic;

		float levelTimeUsed = Time.time - levelStartTime;

		string status = g.failedGame ? "Failed" : "Success";

		friendNameDisplay.Hide ();


		// The skip flag suppresses the end plate for this one hide and is then cleared.
		if(! logic.skipNextBackgroundPlate)
		bgPlate.ShowAtLevelEnd ();
		
		logic.skipNextBackgroundPlate = false;
		
		_splineAlpha = new AnimationTimer (0.2f, 0.5f);
		
		logic.activeRocket = null;
		
		// Clusters and rockets are marked finished and trails hidden before the timer wait; pooled
		// objects are returned only after it.
		foreach (Cluster c in blockClusters) {
			if (!c.isFinished)
				c.isFinished = true;
		}
		
		foreach (Rocket r in blockRockets) {
			r.OnTrigger -= OnRocketTrigger;
			if (!r.isFinished)
				r.isFinished = true;
		}

		foreach (RocketTrail t in trails) {
			t.Hide ();
		}


		logic.screenHUD.hideClock ();

		yield return new WaitForSeconds (0.1f); // longer than the spline tweens took
		
		while (!_splineAlpha.isComplete) {
			yield return null;	
		}
		
		foreach (Cluster c in blockClusters) {
			c.isFinished = true;
			ResourcePool.ReturnManually (c.gameObject);
		}
		yield return null;
		foreach (Rocket r in blockRockets) {
			ResourcePool.ReturnManually (r.gameObject);
		}
		yield return null;
		// Frees the line in Backgrounds so a later ShowNow can claim it.
		bgItem.Disable ();
		
		bgItem = null;
		
		
		
		
		// Deactivating stops this object's coroutines at their next yield; the flag below is still
		// cleared because no yield follows.
		Disable ();
		
		outTransition = false;
	}

#endregion Transition
	
#region Operations
	
	public void Enable ()
	{
		gameObject.SetActive (true);
	}
	
	public void Disable ()
	{
		gameObject.SetActive (false);
	}

#endregion Operations
	
#region Callbacks

	/// <summary>
	/// Double and Tripple multiple rockets release up to 2 or 3 unreleased child rockets of this
	/// block. The children are taken in array order, placed at the trigger point and fanned around
	/// Z at 0/180 or 0/120/240 degrees, each with a trail; other multiple types release none.
	/// </summary>
	void OnRocketTrigger (Rocket rocket)
	{
	
		Vector3 npos = rocket.transform.position;
		Quaternion nrot = rocket.transform.rotation;
		Quaternion otrot = Quaternion.identity;
		
		if (rocket is RocketMultiple) {
			int rocketCount = 0;
			int rocketMax = 0;
			if (rocket.rocketType == Rocket.typeRocketDefault.Double) {
				rocketMax = 2;
			} else if (rocket.rocketType == Rocket.typeRocketDefault.Tripple){
				rocketMax = 3;
			}
			foreach (Rocket r in blockRockets){
				if (r.isChild && !r.isReleased && rocketCount < rocketMax){
					rocketCount ++;
					
					if (rocket.rocketType == Rocket.typeRocketDefault.Double) {
						if (rocketCount == 1) {
							otrot = nrot;
						} else if (rocketCount == 2) {
							otrot = nrot * Quaternion.AngleAxis (180, Vector3.forward);
						}
					} else if (rocket.rocketType == Rocket.typeRocketDefault.Tripple){
						if (rocketCount == 1) {
							otrot = nrot;
						} else if (rocketCount == 2) {
							otrot = nrot * Quaternion.AngleAxis (120, Vector3.forward);
						} else if (rocketCount == 3) {
							otrot = nrot * Quaternion.AngleAxis (240, Vector3.forward);
						}
					}
					
					r.transform.position = npos;
					r.transform.rotation = otrot;
					
					SendTrail(r, npos, otrot);
					
					r.isFocused = true;
					r.Release ();
				}
			}
		} else if (rocket.type == ClusterSpawnPoint.ClusterType.ClusterC || rocket.type == ClusterSpawnPoint.ClusterType.Rotate) {// the cluster rocket
			
			
			// This branch and the text-cluster one below each send one trail at the rocket's own
			// rotation; types matching neither branch get none.
			otrot = nrot * Quaternion.AngleAxis (180, Vector3.forward);
			
			SendTrail(rocket, npos, nrot);
			
		} else if (rocket.type == ClusterSpawnPoint.ClusterType.TextCluster || rocket.type == ClusterSpawnPoint.ClusterType.TextCluster2Letters ||  rocket.type == ClusterSpawnPoint.ClusterType.TextCluster3Letters || rocket.type == ClusterSpawnPoint.ClusterType.TextCluster90Degree || rocket.type == ClusterSpawnPoint.ClusterType.TextClusterRotate ) {
			
			otrot = nrot * Quaternion.AngleAxis (180, Vector3.forward);
			
			SendTrail(rocket, npos, nrot);
			
		}
		
	}
	
	void SendTrail (Rocket rocket, Vector3 position, Quaternion rotation)
	{
		GameObject tobj = ResourcePool.Fetch ("Rocket Trail" , position, rotation, trailParent);
		RocketTrail trail = tobj.GetComponent<RocketTrail> ();
		trail.Boot (rocket);
		
		// Recording the trail lets HideNow and InstantDestroy hide it later.
		trails.Add (trail);
	}
	
#endregion Callbacks

	/// <summary>
	/// Runs HideNow's cleanup at once, without onHide, the plate, the timer wait or deactivation,
	/// and zeroes the clock's alpha directly; ShowNow must already have snapshotted clusters and
	/// claimed a line.
	/// </summary>
	public void InstantDestroy() {
		logic.activeRocket = null;
		
		foreach (Cluster c in blockClusters) {
			if (!c.isFinished)
				c.isFinished = true;
		}
		
		foreach (Rocket r in blockRockets) {
			r.OnTrigger -= OnRocketTrigger;

			if (!r.isFinished)
				r.isFinished = true;
		}
		
		foreach (RocketTrail t in trails) {
			t.Hide ();
		}
		
		logic.screenHUD.clock.alpha = 0;
		logic.screenHUD.clockbg.alpha = 0;

		foreach (Cluster c in blockClusters) {
			c.isFinished = true;
			ResourcePool.ReturnManually (c.gameObject);
		}

		foreach (Rocket r in blockRockets) {
			ResourcePool.ReturnManually (r.gameObject);
		}

		bgItem.Disable ();
		
		bgItem = null;
	}
}
