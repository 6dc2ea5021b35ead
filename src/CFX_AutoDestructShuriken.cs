/*
 * Polls every half second whether the particle system and its children have finished, then
 * deactivates or destroys the object; re-enabling restarts the polling.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
	public bool OnlyDeactivate;

	void OnEnable()
	{
		StartCoroutine("CheckIfAlive");
	}
	
	IEnumerator CheckIfAlive ()
	{
		while (true) {
			yield return new WaitForSeconds(0.5f);
			if(!GetComponent<ParticleSystem>().IsAlive(true))
			{
				if(OnlyDeactivate)gameObject.SetActive(false);
				else Destroy(gameObject);
				
				break;
			}
		}
	}
}
