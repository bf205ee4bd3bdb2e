/*
 * Draws a square outline with GL after this camera renders. Unity calls OnPostRender only for
 * scripts on a camera. The line material is built once from inline shader source and reused. Two
 * half-transparent white lines run along y = 0 and y = 1, and two half-transparent black lines run
 * along x = 0 and x = 1, from 0 to 1.
 */
using UnityEngine;

[System.Serializable]
public class Test :MonoBehaviour  {
	
	[System.NonSerialized]
	public static Material lineMaterial;
	
	public static void CreateLineMaterial () {
		// Lazy creation means the shader source is compiled only on the first frame.
		if (!(bool)lineMaterial) {
			//Unity has a built-in shader that is useful for drawing
			//simple colored things.
			lineMaterial = new Material ("Shader \"Lines/Colored Blended\" {" + "SubShader { Pass { " + "    BindChannels { Bind \"Color\",color } " + "    Blend SrcAlpha OneMinusSrcAlpha " + "    ZWrite Off Cull Off Fog { Mode Off } " + "} } }");
			// HideAndDontSave keeps the material out of the hierarchy and scene saving and keeps
			// it from being unloaded with scenes.
			lineMaterial.hideFlags = HideFlags.HideAndDontSave;
			
			lineMaterial.shader.hideFlags = HideFlags.HideAndDontSave;
		}
	}
	
	public void OnPostRender () {
		CreateLineMaterial ();
		//set the current material
		lineMaterial.SetPass (0);
		
		// In GL.LINES mode each pair of vertices forms one separate line.
		GL.Begin (GL.LINES);
		
		GL.Color (new Color (1.0f, 1.0f, 1.0f, 0.50f));
		GL.Vertex3 (0,0,0);
		GL.Vertex3 (1,0,0);
		GL.Vertex3 (0,1,0);
		GL.Vertex3 (1,1,0);
		
		GL.Color (new Color (0.0f, 0.0f, 0.0f, 0.50f));
		GL.Vertex3 (0,0,0);
		GL.Vertex3 (0,1,0);
		GL.Vertex3 (1,0,0);
		GL.Vertex3 (1,1,0);
		
		
		GL.End ();
		
	}

	public void  Main (){}
}
