/*
 * Picks a background colour from the current level and fades several UI elements and the camera
 * towards it. setBGColor chooses the colour and raises the fade flag. FixedUpdate then steps each
 * RGB channel of the first background texture towards that target. It copies the result to every
 * texture, the hider sprite, the camera and the plate until the three channels match.
 */
using UnityEngine;
using System.Collections.Generic;

public class BackgroundManagerScript : MonoBehaviour
{
	public GameLogic GL;
	public List<UITexture> backgroundTextures;
	public UITexture bgplate;
	public UISprite azHider;
	public Camera mainCam;
	/// <summary>
	/// Colours are chosen by comparing the level with the start values in ascending order, so the
	/// starts should rise from 2 to 15; color1Start is never read, and color1 covers every level
	/// below color2Start.
	/// </summary>
	public Color32 color1,  color2,  color3,  color4,  color5;
	public Color32 color6,  color7,  color8,  color9,  color10;
	public Color32 color11,  color12,  color13,  color14,  color15;
	public int color1Start,  color2Start,  color3Start,  color4Start,  color5Start;
	public int color6Start,  color7Start,  color8Start,  color9Start,  color10Start;
	public int color11Start,  color12Start,  color13Start,  color14Start,  color15Start;

	/// <summary>
	/// Channel change per second on Color's 0–1 scale; at 1.1 with a 0.02 s step, each channel
	/// moves 0.022 per call.
	/// </summary>
	public float fadeSpeed = 1.1f;
	public bool fadeColor = false;
	public Color32 fadeEndColor;
	private bool initialized = false;

	public void InitiateBG ()
	{
		Color32 cc;//current color
		if (GL.currentLevel < color2Start) {
			cc = color1;
		} else if (GL.currentLevel < color3Start) {
			cc = color2;
		} else if (GL.currentLevel < color4Start) {
			cc = color3;
		} else if (GL.currentLevel < color5Start) {
			cc = color4;
		} else if (GL.currentLevel < color6Start) {
			cc = color5;
		} else if (GL.currentLevel < color7Start) {
			cc = color6;
		} else if (GL.currentLevel < color8Start) {
			cc = color7;
		} else if (GL.currentLevel < color9Start) {
			cc = color8;
		} else if (GL.currentLevel < color10Start) {
			cc = color9;
		} else if (GL.currentLevel < color11Start) {
			cc = color10;
		} else if (GL.currentLevel < color12Start) {
			cc = color11;
		} else if (GL.currentLevel < color13Start) {
			cc = color12;
		} else if (GL.currentLevel < color14Start) {
			cc = color13;
		} else if (GL.currentLevel < color15Start) {
			cc = color14;
		} else {
			cc = color15;
		}

		// setBGColor repeats the level lookup and starts the fade.
		setBGColor ();
	}

	public void FixedUpdate ()
	{
		if (fadeColor) {
			// The first texture is the reference for every target, so the list must not be empty;
			// its colour is read back as Color32 on each step.
			Color32 cc = backgroundTextures [0].color;
			
			if (cc.r == fadeEndColor.r & cc.g == fadeEndColor.g & cc.b == fadeEndColor.b) {
				fadeColor = false;
			} else {
				//fade the color
				
				float rr = 0;
				float gg = 0;
				float bb = 0;
				
				// Channels move independently, so a channel with less distance to cover reaches
				// its target sooner and then gets a zero step.
				if (cc.r < fadeEndColor.r) {
					rr = fadeSpeed * Time.deltaTime;
				} else if (cc.r > fadeEndColor.r) {
					rr = -fadeSpeed * Time.deltaTime;
				} else {
					rr = 0;
				}
				
				if (cc.g < fadeEndColor.g) {
					gg = fadeSpeed * Time.deltaTime;
				} else if (cc.g > fadeEndColor.g) {
					gg = -fadeSpeed * Time.deltaTime;
				} else {
					gg = 0;
				}
				
				if (cc.b < fadeEndColor.b) {
					bb = fadeSpeed * Time.deltaTime;
				} else if (cc.b > fadeEndColor.b) {
					bb = -fadeSpeed * Time.deltaTime;
				} else {
					bb = 0;
				}
				
				Color cf = cc;
				Color ef = fadeEndColor;
				Color nc = new Color (cf.r + rr, cf.g + gg, cf.b + bb, 1);
				
				//making sure it lands on the end color 
				// (a channel the step did not move, or moved onto or past it, takes the end colour)
				if ((nc.r == cf.r | (nc.r - ef.r) * (cf.r - ef.r) <= 0) & nc.r != ef.r) {
					// For example, cf.r 0.5, ef.r 0.51 and a 0.022 step give 0.522; the product
					// 0.012 × -0.01 is negative, so red becomes 0.51.
					nc = new Color (ef.r, nc.g, nc.b, nc.a);
				}
				if ((nc.g == cf.g | (nc.g - ef.g) * (cf.g - ef.g) <= 0) & nc.g != ef.g) {
					nc = new Color (nc.r, ef.g, nc.b, nc.a);
				}
				if ((nc.b == cf.b | (nc.b - ef.b) * (cf.b - ef.b) <= 0) & nc.b != ef.b) {
					nc = new Color (nc.r, nc.g, ef.b, nc.a);
				}
				
				
				// Each texture gets the same stepped RGB but keeps its own alpha.
				foreach (UITexture t in backgroundTextures) {
					Color ncc = new Color (cf.r + rr, cf.g + gg, cf.b + bb, t.color.a);
					
					//making sure it lands on the end color 
					// (a channel the step did not move, or moved onto or past it, takes the end colour)
					if ((ncc.r == cf.r | (ncc.r - ef.r) * (cf.r - ef.r) <= 0) & ncc.r != ef.r) {
						ncc = new Color (ef.r, ncc.g, ncc.b, ncc.a);
					}
					if ((ncc.g == cf.g | (ncc.g - ef.g) * (cf.g - ef.g) <= 0) & ncc.g != ef.g) {
						ncc = new Color (ncc.r, ef.g, ncc.b, ncc.a);
					}
					if ((ncc.b == cf.b | (ncc.b - ef.b) * (cf.b - ef.b) <= 0) & ncc.b != ef.b) {
						ncc = new Color (ncc.r, ncc.g, ef.b, ncc.a);
					}
					
					
					
					t.color = ncc;
				}
				
				
				azHider.color = nc;
				// The camera gets alpha 0, the hider alpha 1, and the plate keeps its current
				// alpha.
				Color newcc = new Color (nc.r, nc.g, nc.b, 0);
				mainCam.backgroundColor = newcc;
				Color newBG = new Color (nc.r, nc.g, nc.b, bgplate.alpha);
				bgplate.color = newBG;
			}
		}
	}

	public void setBGColor ()
	{
		Color32 cc;//current color
		if (GL.currentLevel < color2Start) {
			cc = color1;
		} else if (GL.currentLevel < color3Start) {
			cc = color2;
		} else if (GL.currentLevel < color4Start) {
			cc = color3;
		} else if (GL.currentLevel < color5Start) {
			cc = color4;
		} else if (GL.currentLevel < color6Start) {
			cc = color5;
		} else if (GL.currentLevel < color7Start) {
			cc = color6;
		} else if (GL.currentLevel < color8Start) {
			cc = color7;
		} else if (GL.currentLevel < color9Start) {
			cc = color8;
		} else if (GL.currentLevel < color10Start) {
			cc = color9;
		} else if (GL.currentLevel < color11Start) {
			cc = color10;
		} else if (GL.currentLevel < color12Start) {
			cc = color11;
		} else if (GL.currentLevel < color13Start) {
			cc = color12;
		} else if (GL.currentLevel < color14Start) {
			cc = color13;
		} else if (GL.currentLevel < color15Start) {
			cc = color14;
		} else {
			cc = color15;
		}
		
		
		
		//begin color change
		// Alpha is not compared, so colours that differ only in alpha start no fade.
		if (fadeEndColor.r != cc.r | fadeEndColor.g != cc.g | fadeEndColor.b != cc.b) {
			
			// Only a new RGB target restarts the fade, so repeated calls within one colour band
			// change nothing.
			fadeEndColor = cc;
			fadeColor = true;
		}
	}
	
}
