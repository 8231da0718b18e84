/*
 * Wraps one generated line: attaching the line hides its renderer and Enable shows it. Disable
 * hides it again and frees it in the Backgrounds pool so it can be picked again.
 */
using UnityEngine;
using Vectrosity;
public class BackgroundItem : MonoBehaviour {
	
	Backgrounds bgBase;
	
	VectorLine line;
	AnimationTimer timer;
	
	
	void Awake () {
		bgBase = FindObjectOfType(typeof(Backgrounds)) as Backgrounds;
	}
	
	public void SetLine(VectorLine setLine) {
		line = setLine;
		GetComponent<Renderer>().enabled = false;
	}
	
	public void Enable (){
		GetComponent<Renderer>().enabled = true;
	}
	
	
	void EnableComplete(){
	}
	
	public void Disable (){
		GetComponent<Renderer>().enabled = false;
		bgBase.setBackground(this);
	}
	
	void DisableComplete() {
		GetComponent<Renderer>().enabled = false;
		bgBase.setBackground(this);
	}
	
	void setAlpha(float a){
		Color color = line.GetColor(0);
		color.a = a;
		
		line.SetColor(color);
		line.Draw();
	}
}
