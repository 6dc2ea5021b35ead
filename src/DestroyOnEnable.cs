/*
 * While enabled, it listens for the game-over event and destroys every object in Obj when that
 * event fires.
 */
using UnityEngine;

public class DestroyOnEnable : MonoBehaviour {

    public GameObject[] Obj;
    

    void OnEnable()
    {
        BaseGameManager.onGameOver += onGameOver;
    }

    public void OnDisable()
    {
        // Unsubscribing here keeps the static event from calling a disabled or destroyed
        // component.
        BaseGameManager.onGameOver -= onGameOver;
    }

    void onGameOver()
    {
        if (Obj.Length > 0)
        {
            for (int i = 0; i < Obj.Length; i++)
            {
                Destroy(Obj[i]);
            }

        }
    }
    	
}
