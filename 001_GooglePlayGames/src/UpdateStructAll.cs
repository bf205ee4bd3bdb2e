/*
 * On Start, finds the scene object named GUIControlPanel, calls UpdateStart on every entry of both
 * MustOpen arrays, then hides the four Info_Struct panels. StartUpdateAll is public and can be
 * called on its own; an empty array just skips its loop.
 */
using UnityEngine;
using System;

public class UpdateStructAll : MonoBehaviour {
	
	public GUIControlPanel GUIControlPanel;
	
	public StructUpdate[] SU;


	public Scrutinizing[] MustOpen_Sctruct_s;
	public ArmyUnit[] MustOpen_ArmyUnit_s;

	void Start () {

        GUIControlPanel = GameObject.Find("GUIControlPanel").GetComponent<GUIControlPanel>();
		
        StartUpdateAll();

        GUIControlPanel.Info_Struct.SetActive(false);

        GUIControlPanel.Info_Struct_2.SetActive(false);

        GUIControlPanel.Info_Struct_3.SetActive(false);

        GUIControlPanel.Info_Struct_4.SetActive(false);
        
    }


    public void StartUpdateAll()
    {
        for (int i = 0; i <= MustOpen_Sctruct_s.Length - 1; i++)
        {
            MustOpen_Sctruct_s[i].UpdateStart();
        }

        for (int i = 0; i <= MustOpen_ArmyUnit_s.Length - 1; i++)
        {
            MustOpen_ArmyUnit_s[i].UpdateStart();
        }

    }


    /// <summary>
    /// Serializable, so Unity can show it in the Inspector; it pairs a name with an ArmyUnit and
    /// Scrutinizing entries.
    /// </summary>
    [Serializable]
    public class StructUpdate
    {
        public string NameStruct;
        public ArmyUnit MustOpen_ArmyUnit_;
        public Scrutinizing[] MustOpen_Sctruct_;

    }



}
