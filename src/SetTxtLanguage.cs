/*
 * Fills a UI Text with the string for entry ID in the saved language; SetText switches to another
 * entry without changing ID.
 */
using UnityEngine.UI;
using UnityEngine;

public class SetTxtLanguage : MonoBehaviour {
    Text myTxt;
    public int ID;
	// Use this for initialization
	void Start () {
        myTxt = GetComponent<Text>();
        myTxt.text = SystemGameData.myLanguage.TxtCommand[ID].txtLanguage[SystemSaveMain.mySave.LanguageID].mytxt;
    }

    public void SetText(int newID)
    {
        myTxt.text = SystemGameData.myLanguage.TxtCommand[newID].txtLanguage[SystemSaveMain.mySave.LanguageID].mytxt;
    }
}
