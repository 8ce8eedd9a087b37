/*
 * Scene node that keeps links to the Pointer nodes following it.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class Pointer : MonoBehaviour
{
	[HideInInspector]
	public List<Pointer> lstPosNext;
}
