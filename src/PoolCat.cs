/*
 * Holds a public array of Cat2 references for Unity to serialize.
 */
using System.Collections.Generic;using UnityEngine;public class PoolCat : MonoBehaviour
{
	public Cat2[] lstCat;
	// Use this for initialization
	private void Start ()
	{
	}
	private void GetCat (Vector3 pos, HeroData hero)
	{
	}
}
