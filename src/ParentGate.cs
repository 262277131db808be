/*
 * Runs a number-entry check. Init picks three random digits, shown as localized words, and their
 * concatenation is the expected answer. The keypad appends up to three characters, delete clears
 * them, and submit compares the parsed entry with the answer. On a match it calls
 * pgInfo.SuccessDelegate, clears Utility.sharedInstance.isParentGateOpen, logs a success event and
 * destroys itself. On a mismatch it clears the entry and, if a failure callback is set, calls it
 * and logs a failure. Closing by button or Escape slides the panel away and destroys it after the
 * tween.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ParentGate : MonoBehaviour
{


	public ParentGateInfo pgInfo;

	private Text                m_GeneratedSpellText;
	
	private Text                m_GeneratedNumText;
	
	private Text                m_UserText;
	
	private Text                m_numbersText;
	
	string[]     NumTexts  =  new string[] {"one",  "two",  "three",  "four",  "five",  "six",  "seven",  "eight",  "nine"}; 
	
	private int                 m_iRanNumberOne,    m_iRanNumberTwo,    m_iRanNumberThree;
	
	private int                 m_iResultantNumber;
	
	private int                 m_iUserNumber;  
	
	private Button              m_btnSubmit;
	
	private Button              m_btnDelete;
	
	private Button              m_btnClose;


	
	/// <summary>
	/// Must run before any button handler, because m_UserText is only assigned here.
	/// </summary>
	public void Init()
	{
		m_numbersText = transform.FindChild( "PG/BG/NumbersText").GetComponent<Text>();
		m_UserText = transform.FindChild( "PG/BG/UserText/Text").GetComponent<Text>();
		GetRandomNumber(m_numbersText);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if( (Input.GetKeyDown(KeyCode.Escape)) && (Utility.sharedInstance.isParentGateOpen == true) )
		{
			OnClickClose();
		}


	}
	
	void GetRandomNumber(Text promptText)
	{
		promptText.text = string.Empty;
		
		// The int overload of Random.Range excludes the upper bound, so each value is 1 to 9 and
		// value minus one indexes NumTexts 0 to 8.
		m_iRanNumberOne = Random.Range( 1,  10 );
		
		m_iRanNumberTwo = Random.Range( 1,  10 );
		
		m_iRanNumberThree = Random.Range( 1,  10 );
		
		
		// The digits are joined, not summed: 4, 7 and 2 give 472, always three digits with no
		// zero.
		m_iResultantNumber = int.Parse( m_iRanNumberOne.ToString() + m_iRanNumberTwo.ToString() + m_iRanNumberThree.ToString());
		
		promptText.text = Localization.instance.GetLocalizedText("Enter the numbers") + " " + Localization.instance.GetLocalizedText(NumTexts[m_iRanNumberOne - 1]) + ", " +
			Localization.instance.GetLocalizedText(NumTexts[m_iRanNumberTwo - 1]) + Localization.instance.GetLocalizedText(" and ") + Localization.instance.GetLocalizedText(NumTexts[m_iRanNumberThree - 1]);
	}
	
	
	
	public void OnClickNumber(string num)
	{
		SoundManager.Instance.PlayClip("Sounds/Store/parent gate_tap number",1.0f,false);
		
		if(m_UserText.text.Length < 3)
		{
			m_UserText.text += num;
		}
	}
	
	public void OnDelete()
	{
		SoundManager.Instance.PlayClip("Sounds/Tap",1.0f,false);
		
		m_UserText.text = string.Empty;
	}
	
	public void OnSubmit()
	{
		SoundManager.Instance.PlayClip("Sounds/Store/parent gate_submit",1.0f,false);
		
		if( m_UserText.text != string.Empty)
		{
			m_iUserNumber = int.Parse( m_UserText.text);
			
			if(m_iUserNumber == m_iResultantNumber)
			{
				pgInfo.SuccessDelegate();
				Utility.sharedInstance.isParentGateOpen = false;

				Hashtable eData = new Hashtable();
				eData.Add(EventColumns.eventname, "childlock");
				eData.Add(EventColumns.status, "success");
				Analytics.Instance.Addevent(eData);

				Destroy(gameObject);
			}
			else
			{
				OnDelete();

				if(pgInfo.FailureDelegate != null)
				{
					pgInfo.FailureDelegate();

					Hashtable eData = new Hashtable();
					eData.Add(EventColumns.eventname, "childlock");
					eData.Add(EventColumns.status, "fail");
					Analytics.Instance.Addevent(eData);
				}
			}
		}
	}
	

	
	public void OnClickClose()
	{
		SoundManager.Instance.PlayClip("Sounds/Store/parent gate_close",1.0f,false);
		
		// Moves PG to y 8 over one second, then iTween calls OnCompleteAnim on this object to
		// clear the open flag and destroy it.
		iTween.MoveTo(this.transform.FindChild("PG").gameObject,iTween.Hash("y" , 8, "time", 1f, 
		                                                                    "oncompletetarget", this.gameObject, "oncomplete", "OnCompleteAnim"));

		Hashtable eData = new Hashtable();
		eData.Add(EventColumns.eventname, "childlock");
		eData.Add(EventColumns.status, "cancel");
		Analytics.Instance.Addevent(eData);
	}

	public void OnCompleteAnim()
	{
		Utility.sharedInstance.isParentGateOpen = false;
		Destroy(gameObject);
	}


	
	
}
