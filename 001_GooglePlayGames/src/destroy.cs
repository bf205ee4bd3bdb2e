/*
 * Destroys its GameObject seven seconds after `Start`.
 */
using UnityEngine;

public class destroy : MonoBehaviour
{
	public void Main()
	{
		
	}
	public void Start()
	{
		Destroy(gameObject, 7);
	}
	public void Update()
	{
	}
}
