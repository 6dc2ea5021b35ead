/*
 * At start, sets alpha to 1 in the "_Color" of every material on this object's Renderer, keeping
 * the RGB.
 */
using UnityEngine;

public class ResetAlphaColor : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		Color color;
		Material[] materials = transform.gameObject.GetComponent<Renderer> ().materials;

		for( int n=0; n<materials.Length; n++ )
		{
			color = materials[n].color;
			color.a=1;
			materials[n].SetColor("_Color",color);


		}
	}
	

}
