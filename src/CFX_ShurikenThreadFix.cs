/*
 * On enable, turns off emission on every particle system here and in children, then one frame
 * later re-enables emission and restarts each system with its children.
 */
using UnityEngine;
using System.Collections;

public class CFX_ShurikenThreadFix : MonoBehaviour {

    ParticleSystem[] systems;

	void OnEnable () {
        systems = GetComponentsInChildren<ParticleSystem>();
        foreach(var sys in systems)
        {
            sys.enableEmission = false;
        }
        StartCoroutine("WaitFrame");
	}

    IEnumerator WaitFrame()
    {
        yield return null;
        foreach (var sys in systems)
        {
            sys.enableEmission = true;
            sys.Play(true);
        }
    }
	
}
