/*
 * Turns the placeholder children into one faint discrete Vectrosity line when this object wakes.
 * Placeholders are grouped by enum type, and their local x and y become the line's points. The
 * line then gets a BackgroundItem.
 */
using UnityEngine;
using System.Collections.Generic;
using Vectrosity;
public class Background : MonoBehaviour {
	public BackgroundItemPlaceHolder[] nodes;
	
	public Dictionary<string, List<BackgroundItemPlaceHolder>> clump;
	
	public Material material;
	public string errorOutput = string.Empty;
	
	public bool hideAtStart = true;
	
	
	void Awake () {
		CollectNodesInfo();
		DrawLines();
	}
	
	
	void CollectNodesInfo () {
		nodes = gameObject.GetComponentsInChildren<BackgroundItemPlaceHolder>();
		
		clump = new Dictionary<string, List<BackgroundItemPlaceHolder>>();
		
		for (int i = 0; i < nodes.Length; i++){
			string type = nodes[i].type.ToString();
			
			if (!clump.ContainsKey(type)){
				clump.Add(type, new List<BackgroundItemPlaceHolder>());	
			}
			
			clump[type].Add(nodes[i]);
		}
	}
	
	void DrawLines () {
		// Sized to all placeholders, each in exactly one group, so count ends at the array length;
		// the discrete line joins points 0–1, 2–3 and so on.
		Vector2[] points = new Vector2[nodes.Length];
		int count = 0;
		foreach (KeyValuePair<string, List<BackgroundItemPlaceHolder>> pair in clump){
			List<BackgroundItemPlaceHolder> nodes = pair.Value;
			
			foreach (BackgroundItemPlaceHolder holder in nodes){
				points[count] = new Vector2(holder.transform.localPosition.x, holder.transform.localPosition.y);
				count ++;
			}
		}
		
		VectorLine line = new VectorLine(name + "-Line", points, material, 5, LineType.Discrete, Joins.None);
		// The line sits beside this object, not under it, so switching this object off at the end
		// leaves the line alive.
		line.vectorObject.transform.parent = transform.parent;
		line.vectorObject.transform.localPosition = Vector3.zero;
		line.vectorObject.transform.localScale  = Vector3.one;
		line.vectorObject.layer = 8; // ugh hardcode
		line.vectorObject.name = gameObject.name + "-vector";
		
		Color sc = new Color(255f, 255f, 255f, 0.089f);
		
		line.SetColor(sc);
		line.Draw();
		
		
		
		BackgroundItem item = line.vectorObject.AddComponent<BackgroundItem>();
		item.SetLine(line);
		
		NGUITools.SetActive(gameObject, false);
		
	}
}
