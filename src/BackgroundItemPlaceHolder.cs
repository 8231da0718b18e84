/*
 * Marks one point of a background line; its type picks its group.
 */
using UnityEngine;

public class BackgroundItemPlaceHolder : MonoBehaviour {
	
	#region Data
	public enum BgItemType {
		Item1,
		Item2,
		Item3,
		Item4,
		Item5,
		Item6,
		Item7,
		Item8,
		Item9
	}
	
	public BgItemType type;
	#endregion Data
}
