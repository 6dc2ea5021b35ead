/*
 * When a collider enters this trigger, flags the player controller on its root object as in the
 * loop and logs the collider's name.
 */
using UnityEngine;

public class Loop : MonoBehaviour
{

    void OnTriggerEnter(Collider other)
    {
        // Looking up the root lets colliders on child objects of the player still count.
        ExamplePlayerController epc = other.transform.root.GetComponent<ExamplePlayerController>();
        if (epc != null) {
            epc.isInLoop = true;
        }
        Debug.Log(other.name);
    }

}
