/// <summary>
/// Empty marker whose positions Ringu collects as ring spots.
/// </summary>
public class RinguLocation : UnityEngine.MonoBehaviour {
	private void Start() {
	}
	private void Update() {
	}
}
