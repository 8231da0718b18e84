using UnityEngine;
/// <summary>
/// Pool of all background lines with a used flag per entry.
/// </summary>
public class Backgrounds : MonoBehaviour {
	
	BackgroundItem[] lines;
	
	
	void Start() {
		lines = FindObjectsOfType(typeof(BackgroundItem)) as BackgroundItem[];
		Debug.Log("Get bg: " + lines.Length);
		used = new bool[lines.Length];
	}
	
	bool[] used;
	
	/// <summary>
	/// Picks random indices until a free one appears; with every entry used, or none found, this
	/// returns null.
	/// </summary>
	public BackgroundItem GetBackground () {
		
		bool passed = false;
		while (!passed && System.Array.IndexOf(used, false) >= 0){
			int index = UnityEngine.Random.Range(0, lines.Length);
			
			bool isUsed = used[index];
			if (isUsed){
				continue;
			} else {
				passed = true;
				used[index] = true;
				return lines[index];
			}
		}
		return null;
	}
	
	/// <summary>
	/// Frees the matching entry; an item not in the pool changes nothing.
	/// </summary>
	public void setBackground (BackgroundItem item) {
		for (int i = 0; i < lines.Length; i++) {
			if (lines[i] == item){
				used[i] = false;
				break;
			}
		}
		
	}
	
	
}
