using UnityEngine;

//used to display needle on the speedo
//and update it when the speed changes
public class HUD : MonoBehaviour
{
	/// <summary>
	/// The needle maps 0 to 50 MPH onto -80 to +80 degrees.
	/// </summary>
	public KartController vehicle;

	public Texture speedometer;
	public Texture speedoNeedle;

	void OnGUI()
	{
		float x = 0.9f * Screen.width - 128;
		float y = 0.9f * Screen.height;
	
		GUI.DrawTexture(new Rect(x - 128, y - 128, 256, 128), speedometer);
	
		float SpeedMax = 50;
		// Negative speed is clamped to 0; above 50 MPH Lerp clamps the needle at +80.
		float percent = Mathf.Max(0, vehicle.MPH) / SpeedMax;
		float angle = Mathf.Lerp(-80f, 80f, percent);

		float px = x - 16;
        float py = y - 8;

		// RotateAroundPivot also affects later GUI drawing in this OnGUI call, so the needle is
		// drawn last.
		GUIUtility.RotateAroundPivot(angle, new Vector2(px, py));
		GUI.DrawTexture(new Rect(px - 128/2, py - 96, 128, 128), speedoNeedle);
	}
}
