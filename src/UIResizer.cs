/*
 * Places and scales this UI element inside its parent Canvas for one local player's share of a
 * split screen. init sets anchoredPosition from per-slot offsets and scales the element by the
 * slot's width and height fractions; some slots first re-anchor it to bottom-center.
 */
using UnityEngine;using UnityEngine.UI;

public class UIResizer : MonoBehaviour {

	public int m_nomHumans;
	public int m_humanIndex;

	
	public float offsetX ;
	public float offsetY ;
	public Canvas canvas;
	public float width = 1;
	public float height = 1;
	
	public void init (int nomHumans, int humanIndex) 
	{
		
		m_nomHumans = nomHumans;
		m_humanIndex = humanIndex;

		canvas = gameObject.GetComponentInParent<Canvas>();
		CanvasScaler scaler = gameObject.GetComponentInParent<CanvasScaler>();

		float resx = canvas.pixelRect.width;
		float resy = canvas.pixelRect.height;
		
		// These defaults apply for one player or any count other than 2, 3 or 4: an offset of
		// (-400, 300) at full scale.
		offsetX = -400;
		offsetY = 300;
		width = 1f;
		height = 1f;
		
	    RectTransform myRect = gameObject.GetComponent<RectTransform>();


		if (nomHumans == 2) {


			if (humanIndex == 0)
				offsetY = 450;

			if (humanIndex == 1)
				offsetY = 150;
			
			height = .5f;
			
			
		} else 
			if (nomHumans == 3) {
			width = .5f;
			height = .5f;
			
			if (humanIndex == 0) {
				width = 1f;
				offsetY = 450;
			}
			
			if (humanIndex == 1) {

				if(myRect)
				{
					// Anchoring to bottom-center measures the offset from the middle of the
					// canvas's bottom edge; slots that skip this step keep whatever anchors the
					// element already has.
					myRect.anchorMin = new Vector2(.5f, 0f);
					myRect.anchorMax = new Vector2(.5f, 0f);
					myRect.pivot = new Vector2(.5f, .5f);

				}

				offsetX = -200;
				offsetY = 150;
			}
			
			if (humanIndex == 2) {
								offsetX = -200;
								offsetY = 150;						
		}
			
			
		}
		else 
			if (nomHumans == 4) {

			if (humanIndex == 0)
			{
				offsetX = -200;
				offsetY = 450;
				if(myRect)
				{
					myRect.anchorMin = new Vector2(.5f, 0f);
					myRect.anchorMax = new Vector2(.5f, 0f);
					myRect.pivot = new Vector2(.5f, .5f);
					
				}
			}
			
			if (humanIndex == 1) {					
				offsetX = -200;
				offsetY = 450;
			}
			if (humanIndex == 2) {


				if(myRect)
				{
					myRect.anchorMin = new Vector2(.5f, 0f);
					myRect.anchorMax = new Vector2(.5f, 0f);
					myRect.pivot = new Vector2(.5f, .5f);
					
				}

				offsetX = -200;
				offsetY = 150;
			}
			if (humanIndex == 3) {
				offsetX = -200;
				offsetY = 150;						
			}



			width = .5f;
			height = .5f;
		}
		
		
		if(myRect)
			myRect.anchoredPosition = new Vector3 (offsetX, offsetY, 0f);
			
			// The scale carries the split: 4 players give (.5, .5, 1), while 2 players keep full
			// width, giving (1, .5, 1).
			transform.localScale =  new Vector3(width, height, 1);
	}
	
}
