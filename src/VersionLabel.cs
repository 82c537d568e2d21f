/*
 * Sets the Text component on the same object to the version, prefixed with "v".
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class VersionLabel : MonoBehaviour
{
	
	Text versionText;
	
	
	void Awake ( ) 
	{
		versionText = GetComponent<Text>();
		// With versionStr "1.3", this shows "v1.3".
		versionText.text = "v"+VersionFile.versionStr;
	}
	
}
