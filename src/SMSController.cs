/*
 * Runs an SMS invite reward. StartSMSReward records a fixed number and sets a flag, and when the
 * app next resumes, GiveSMSReward pays the reward. The payout adds cash and records the number in
 * the SMSMessagesSent table. It also sets a SMSUsed preference, logs an analytics checkpoint and
 * refreshes the cash panel. HandleSelectContactInfo screens a picked contact for length and
 * earlier use before opening the composer. The static helpers compare the stored numbers against
 * remote global settings.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SMSController : MonoBehaviour {
	
	/// <summary>
	/// Set by StartSMSReward and cleared on the next resume, so one call pays out at most once.
	/// </summary>
	private bool leftAppToSendSMS = false;
    private string attemptedSMSNumber = string.Empty;
	
	IEnumerator Start () {
		
        yield return new WaitForSeconds(1.0f);
	}
	
	public void StartSMSReward()
	{
        attemptedSMSNumber = string.Empty;
        // This value is what SaveSentSMSNumber stores when the reward is paid.
        attemptedSMSNumber="9999999999";
        leftAppToSendSMS = true;
	}
    
    void OnApplicationPause(bool didPause)
    {
        //we only want to test out the callback once the app has resumed and we have left it
        if (!didPause)
        {
			// Unity passes false on resume; the flag is cleared afterwards so a later resume
			// without a new StartSMSReward pays nothing.
			if(leftAppToSendSMS)
				GiveSMSReward();
			
			leftAppToSendSMS = false;

        }
    }
    
	public void HandleSelectContactInfo(string contactInfo)
	{
		if(contactInfo == null)
		{
			Debug.Log("The number is not valid: " + contactInfo);
			return;
		}
		else if(contactInfo.Length < 9)
		{
			Debug.Log("The number is less than 9 digits: " + contactInfo);
            StartCoroutine(DelayNotification("Not a valid number. Please select another", 0.12f));
		}
		else
		{
            
			// The number is stored before the duplicate check, so a rejected duplicate still
			// replaces the attempted number.
			attemptedSMSNumber = contactInfo;
            
            
            //check if the number is already in our db....if so, notify
            if(CheckIfNumberAlreadySent(contactInfo))
            {
                Debug.Log("That Number has already been used...Supposed to send a notification");
                StartCoroutine(DelayNotification("That number has already been used...Please select another", 0.12f));
            }
            else
            {		
                StartCoroutine(DisplaySMSComposerWithDelay(contactInfo));
            }
		}
	}
	
    public void HandleFailedPickerChoice(string contactInfo)
    {
        Debug.Log("Made it to the HandleFailedPickerChoice handler");
		StartCoroutine(DelayNotification("Unable to use that contact. Please try again.", 0.1f));
    }
    
	private IEnumerator DisplaySMSComposerWithDelay(string contactInfo)
	{
        yield return null;
	}
	
	private void HandleEtceteraManagersmsComposerFinishedEvent(string obj)
	{
	}
    
    /// <summary>
    /// Order: cash is added first, the notification is queued for 0.5 seconds later, then the
    /// number is saved and the launch flag set.
    /// </summary>
    public void GiveSMSReward()
    {
        int rewardNum = SMSRewardAmount();

        AccountController.Instance.AddCash(rewardNum);

        // No separators are added here, so a reward of 1500 reads "$1500".
        StartCoroutine(DelayNotification("$" + rewardNum.ToString() + " Bonus Salary Cap Cash!! - Check back for more Free Cash!", 0.5f));
        SaveSentSMSNumber(attemptedSMSNumber);
        SMSUsedThisLaunch();
		Analytics.PassCheckpoint("SMSInviteSent", Career.Instance.CareerLevel);
       
        //Refresh the UI
        GameObject panelCash = GameObject.Find("Panel-Cash");
        // The panel is told to re-enable its button only if an object named "Panel-Cash" exists in
        // the scene.
        if(panelCash != null)
            panelCash.SendMessage("EnableEarnCashButton");
    }

    public static int SMSRewardAmount()
    {
        return DB.GetGlobalSettingInt("nSMSRewardValue_Remote");
    }
	
	/// <summary>
	/// The notification shows only after delayTime seconds of scaled time.
	/// </summary>
	IEnumerator DelayNotification( string message, float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		
		Messenger.ReportNotification(message);
	}
    
    private void SaveSentSMSNumber(string smsNumber)
    {
        // Single quotes are doubled for the SQL string literal, and a null number is saved as an
        // empty string.
        string saveSMS = "INSERT INTO SMSMessagesSent (sSMSNumber) VALUES ('" + (smsNumber ?? string.Empty).Replace("'", "''") + "')";

        //run the query to update the DB
        SQLiteQuery sqry = new SQLiteQuery(DB.Instance.db, saveSMS);
        sqry.Step();
        sqry.Release();
    }
    
	public void TestSMS()
	{
	}



    public static bool CheckIfNumberAlreadySent(string checkNumber)
    {
        string selectQuery = "SELECT * FROM SMSMessagesSent";

        //run the query
        SQLiteQuery sqry = new SQLiteQuery(DB.Instance.db, selectQuery);

        bool foundMatch = false;
        string numberFromDB = string.Empty;
        // Every row is read even after a match; the comparison is exact, so "555 1234" and
        // "5551234" count as different numbers.
        while (sqry.Step())
        {
            numberFromDB = sqry.GetString("sSMSNumber");
            Debug.Log("Number From Database: " + numberFromDB + " Num to Check Against: " + checkNumber);
            if (numberFromDB == checkNumber)
            {
                foundMatch = true;
            }
        }
        sqry.Release();

        return foundMatch;

    }
    
    public static bool SMSRewardsAvailable()
    {
        int sentSMSCount = GetSentSMSCount();

        int maxSMSRewards = DB.GetGlobalSettingInt("nSMSRewardMax_Remote");

        //if there are less sms messages sent than there are rewards still available
        if(sentSMSCount < maxSMSRewards)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static bool HasSMSBeenUsedThisLaunch()
    {
        // Any stored value other than 1, including the default 0 for an unset key, counts as
        // unused.
        if (PlayerPrefs.GetInt("SMSUsed") == 1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static void SMSUsedThisLaunch()
    {
        PlayerPrefs.SetInt("SMSUsed", 1);
    }
    
    public static int GetSentSMSCount()
    {
        ApplicationUpdate.CheckIfTableExists(DB.Instance.db, "SMSMessagesSent");

        string selectQuery = "SELECT Count(*) FROM SMSMessagesSent";

        //run the query
        SQLiteQuery sqry = new SQLiteQuery(DB.Instance.db, selectQuery);

        int currentCount = 0;
        // With no result row, the count stays 0.
        if(sqry.Step())
        {
            currentCount = sqry.GetInteger("Count(*)");
        }

        sqry.Release();
        
        Debug.Log("The Count of The SMS Messages is: " + currentCount);
        return currentCount;
    }
    
	public void TestStringCompare()
	{
		string testA = "adam";
		string testB = "billy";
		string testC = "adam";
		
		// String == compares contents, so this prints "A is equal C".
		if(testA == testB)
			MonoBehaviour.print("A is equal B");
		else if(testA == testC)
			MonoBehaviour.print("A is equal C");
	}
	
}
