/*
 * Shows a count badge: setting Amount stores the count, hides the object at zero or below, shows
 * it otherwise and updates the child label. Awake finds the child label and sprite, then reapplies
 * the stored amount.
 */
using UnityEngine;

public class NewCountItem : MonoBehaviour {

	private int _amount;

	private UILabel label;
	private UISprite sprite;
	
	public bool enable = true;
	
	public int Amount
    {
        get { return _amount; }
        set
        {
            _amount = value;

            if (_amount <= 0)
            {
                gameObject.SetActive(false);
            }
            else
            {
                gameObject.SetActive(true);
            }


            if(label) 
                label.text = _amount.ToString() + string.Empty;
        }
    }

    private void Awake()
    {
        Transform labelTF = this.transform.FindChild("Label");
        if(labelTF != null)
            label = labelTF.GetComponent<UILabel>();
		Transform spriteTF = this.transform.FindChild("Sprite");
		if(spriteTF != null)
			sprite = spriteTF.GetComponent<UISprite>();

        // With the default amount of 0, the badge starts hidden.
        Amount = _amount;
    }

    void Update()
    {
        // This only hides; setting enable back to true does not show the badge again.
        if(!enable && gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
    }


	public void TurnGreen()
	{
		if(sprite)
		{
			sprite.spriteName = "task_dian";
		}
	}

	public void TurnRed()
	{
		if(sprite)
		{
			sprite.spriteName = "mail_dian";
		}
	}

	public void SetCount(int count)
	{
		// This updates only the text, not the amount or visibility, and needs Awake to have found
		// a label.
		label.text = count.ToString();
	}
}
