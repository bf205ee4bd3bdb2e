/*
 * Each frame casts a ray from the main camera through the mouse. If it hits an object with this
 * object's tag and name, it sends SetTochka with this object to the main camera.
 */
using UnityEngine;

[System.Serializable]
public class PerenosTochki : MonoBehaviour {
	public GameObject Tochka;
	// Update is called once per frame
	public RaycastHit hit = new RaycastHit();
	public void Update () {
		Ray Camray = Camera.mainCamera.ScreenPointToRay(Input.mousePosition);
		if(Physics.Raycast (Camray, out hit, 1000)) {
			// Matching on tag and name rather than identity means any object sharing both also
			// triggers the message.
			if (hit.transform.tag == gameObject.tag && hit.transform.name == gameObject.name){
			   Camera.mainCamera.SendMessage("SetTochka" , this.gameObject ) ;
		
			}	
		}
	}


	public void  Main (){}
}
