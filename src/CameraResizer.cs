/*
 * Gives this object's Camera a split-screen viewport for one local player: init picks offset and
 * size from the player count and index, and any count other than 2, 3 or 4 keeps the full-screen
 * rect.
 */
using UnityEngine;

public class CameraResizer : MonoBehaviour {

	public int m_nomHumans;
	public int m_humanIndex;


	public float offsetX ;
	public float offsetY ;
	public Camera camera;
	public float  width = 1;
	public float height = 1;
	
	public void init (int nomHumans, int humanIndex) 
	{
		camera = GetComponent<Camera> ();

		m_nomHumans = nomHumans;
		m_humanIndex = humanIndex;
		
		offsetX = 0f;
		offsetY = 0f;
		width = 1f;
		height = 1f;
		
		
		// Viewport coordinates run 0 to 1 from the bottom-left, so offsetY .5 with height .5 is
		// the top half; with 4 players, index 1 gets (.5, .5, .5, .5), the top-right quarter.
		if (nomHumans == 2) {
			if (humanIndex == 0)
				offsetY = .5f;
			else
				offsetY = 0f;
			
			height = .5f;
			
			
		} else 
			if (nomHumans == 3) {
			width = .5f;
			height = .5f;
			
			if (humanIndex == 0) {
				width = 1f;
				offsetY = .5f;
			}
			
			if (humanIndex == 1) {
				offsetX = 0f;
				offsetY = 0f;
			}
			if (humanIndex == 2) {
				offsetX = .5f;
				offsetY = 0f;
			}
			
			
		}
		else 
			if (nomHumans == 4) {
			width = .5f;
			height = .5f;
			
			if (humanIndex == 0)
				offsetY = .5f;
			
			if (humanIndex == 1) {
				offsetX = .5f;
				offsetY = .5f;
			}
			if (humanIndex == 2) {
				offsetY = 0f;
			}
			if (humanIndex == 3) {
				offsetX = .5f;
				offsetY = 0f;
			}
		}
		
		
		
		if (camera)
			camera.rect = new Rect (offsetX, offsetY, width, height);
	}
	
}
