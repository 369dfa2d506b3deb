/*
 * A button variant with a check mark that callers show or hide through Activate and Deactivate.
 */
using UnityEngine;

public class CheckButton : PelnevikButton
{
	// Public VARIABLES ---------------------------------------------
	public GameObject checkBox;
	public GameObject backButtonOn;
	public GameObject backButtonOff;
	
	// Public METHODS -----------------------------------------------
	public void Awake()
	{
		// Hides its own button_selector child if one exists.
		Transform sel = transform.FindChild("button_selector");
		if(sel != null)
		{
			this.selector = sel.gameObject;
			this.selector.SetActive(false);
		}

		// The back-button objects set in the inspector replace buttonOn and buttonOff; when they
		// are unset, the inherited ones stay.
		if(backButtonOn != null)
		{
			this.buttonOn = backButtonOn;
		}
		
		if(backButtonOff != null)
		{
			this.buttonOff = backButtonOff;
		}
	}
	
	public void Activate()
	{
		checkBox.SetActive(true);
	}
	
	public void Deactivate()
	{
		checkBox.SetActive(false);
	}
}
