using UnityEngine;
using UnityEngine.UI;

/*
 * This class is used with buttons and scroll bars to upgrade vehicle stats.  It gets added to prefab
 * buttons and script references are fed in through the prefab interface.  Its goal is to update a
 * scroll bar to show the current level of that stat and to update its state when the button to
 * upgrade is pressed.
 */
public class CarStatUpgradeButton : MonoBehaviour
{
  /// <summary>
  /// The int values are passed to the Misc upgrade calls, and each name must match the child that
  /// holds its scroll bar.
  /// </summary>
  public enum Stat {
    Control = 0,
    Speed = 1,
    Armor = 2
  };
  public Stat stat;				// Which stat is associated with a Button
  public int carIndex;		// Which car is the stat associated with
	private Scrollbar bar;	// To update the Upgrade bar

  public void Start() {
    Transform t = null;

    // The scroll bar for this stat is looked up under this.parent.parent by the stat's name.

    if(transform.parent && transform.parent.parent) {
      t = transform.parent.parent;
      string name = stat.ToString();
      Transform x = t.Find(name);

      if(x) {
        bar = x.GetComponentInChildren<Scrollbar>();
        updateBar();
      }
    }
  }

  public void Update() {
    // Refreshed every frame so the bar follows level changes made elsewhere.
    updateBar();
  }

  public void updateBar() {
    if(bar) {
      int level = Misc.getUpgradeLevel((int) stat, carIndex);

      // The float cast avoids integer division: with MAX_LEVELS of 4, level 0 fills a quarter of
      // the bar and level 3 fills all of it.
      float val = (float) (1 + level) / Misc.MAX_LEVELS;  // Starts at level 0 so Add 1

      bar.size = val;
      bar.value = 0.0f;                                   // For uniformed Guis based on size/screen sizes.
    }
  }

  // Callback from Unity's event infrastructure as defined by setup on inspecting this object in the editor
  public void onUpgrade() {
    Misc.increaseUpgradeLevel((int) stat, carIndex);
    updateBar();
  }
}
