/*
 * Draws a ground panel and a tower icon at offsets taken from the screen size minus the Radar
 * camera's pixel size. It shows TowerCount in the object named GUITower. It sets TowerBuild when
 * the icon is clicked while TowerCount is positive, and the icon is tinted red while TowerBuild is
 * set.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class ControlUnitsMassiv : MonoBehaviour
{
    public int TowerCount;

    public Texture2D TowerTex;

    public Texture2D GroundTex;

    public Rect Towerrect;

    public Rect Groundrect;

    public Material TexMaterial;

    public Material GroundMaterial;

    public bool TowerBuild;

    public float width;

    public float height;

    public GameObject Radar;

    public float razmer;

    public virtual void Start()
    {
        width = (float) Screen.width - Radar.camera.pixelWidth;
        height = (float) Screen.height - Radar.camera.pixelHeight;
        // razmer is a tenth of the screen height. For example, on a 720-pixel screen the icon is
        // 72 by 72 and sits 144 pixels below height.
        razmer = Screen.height * 0.1f;
        Towerrect = new Rect(width, height + razmer * 2, razmer, razmer);
        Groundrect = new Rect(width, height + height / 2, width, (float) Screen.height);
        TexMaterial.SetColor("_EmisColor", Color.blue);
    }

    public virtual void OnGUI()
    {
        Graphics.DrawTexture(Groundrect, GroundTex, GroundMaterial);
        Graphics.DrawTexture(Towerrect, TowerTex, TexMaterial);
    }

    public virtual void FixedUpdate()
    {
        GameObject.Find("GUITower").guiText.text = TowerCount.ToString();
        Vector3 point = Input.mousePosition;
        // Input.mousePosition counts y up from the bottom while GUI rects count it down from the
        // top, so y is flipped before the Contains test.
        point.y = Screen.height - point.y;
        if (TowerBuild) TexMaterial.SetColor("_EmisColor", Color.red);
    else TexMaterial.SetColor("_EmisColor", Color.cyan);
        if (Towerrect.Contains(point) && Input.GetMouseButton(0) && TowerCount > 0)
        {
            Debug.Log("Popal");
            TowerBuild = true;
        }
    }

    public virtual void Main()
    {
    }
}
