/*
 * Represents one numbered replay save slot. Awake builds the slot's file names and full path and
 * checks once whether a replay file already exists there. Empty slots are moved back and kept
 * hidden. A click saves the current replay under the slot's name, brings the slot back into view,
 * closes the save panel and hands input back to the replay panel.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class SaveSlotButton : GUI3DButton
{
	public int SlotId;
	
	public GUI3DPanel ReplayPanel;
	public GUI3DPanel SavePanel;
	
	private ReplayManager replaySaver;
	
	private string filename;
	private string pathfilename;
	private string screenshotFile;
	private bool fileExists;
	
	private Vector3 position;
	
	private bool firstUpdate = true;
	
	override protected void Awake()
	{
		base.Awake();
		// Init vars
		filename = "slot" + SlotId + ".replay";
		screenshotFile = "slot" + SlotId + ".png";
		
		replaySaver = FindObjectOfType(typeof(ReplayManager)) as ReplayManager;
		
		// Check if there's a replay in current slot
		string pScreenshotFile;
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			pathfilename = IPhonePaths.Documents()+"/slot"+SlotId+".replay";
			pScreenshotFile = IPhonePaths.Documents()+"/"+screenshotFile;
		}
		else
		{
			pathfilename = Application.persistentDataPath+"/slot"+SlotId+".replay";
			pScreenshotFile = Application.persistentDataPath+"/"+screenshotFile;
		}

		// This is the only file check; afterwards fileExists changes only when a click sets it to
		// true.
		fileExists = File.Exists(pathfilename);
		position = transform.localPosition;
	}
	
	private void Start()
	{
		if(!fileExists)
		{
			transform.localPosition += new Vector3(0,0,10);
		}
	}
	
	private void Update()
	{
		if(!fileExists)
		{
			renderer.enabled = false;
		}
	}

	/**
	 * Save the current replay in the respective slot
	 * Make save/replay panel visible or not visible
	 */
	public override void OnClick(Vector3 position)
	{
		base.OnClick(position);
		
		Dictionary<string,string> flurryDict = new Dictionary<string, string>();
		flurryDict.Add("Save_Replay", GameLogic.Instance.currentAvatar);
		
		SolnoLioFlurry.LogEvent("EventWithParams", flurryDict);
		
		// Save Replay
		replaySaver.SaveInDocument(filename);
		
		// Returns the button to the spot recorded in Awake, which undoes the 10-unit z offset that
		// Start gives empty slots.
		transform.localPosition = this.position;
		renderer.enabled = true;
		
		fileExists = true;
		
		SavePanel.Visible = false;
		SavePanel.SetVisible(false);
		SavePanel.CheckEvents = false;
		
		ReplayPanel.CheckEvents = true;
	}
}
