/*
 * Plain serializable record of vectors, an intensity and lastIndex, which starts at -1.
 */
using UnityEngine;

[System.Serializable]
public class  markSection {
	
	public Vector3 pos;
	public Vector3 normal;
	public Vector3 posl;
	public Vector3 posr;
	public float intensity;
	public int lastIndex;
	public markSection (){lastIndex = -1;}
}
