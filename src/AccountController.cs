/*
 * Keeps the player's cash in the ACCOUNTS table of a SQLite database, reading and writing account
 * 0 through static helpers that build the SQL text. Each write also goes into a serialized field
 * and raises a balance-changed event. Purchases are checked with HasEnoughCash, which opens a
 * dialogue leading to the store when funds fall short. Other code reaches the one component
 * through Instance, which finds it in the scene or creates it.
 */
using UnityEngine;
using System;

public class AccountController : MessengerEnabledBehavior {

    private static AccountController _instance;
	
	
	[SerializeField]
	private int _cash;
	[SerializeField]
	private int _energy;
	private int _defaultCash = 5000;


	void Start () {


	}



	void Awake() {
	}

	void dummy() {
		Debug.Log(_cash);
	}

	public void SetInitialCash() {
		Cash = _defaultCash;
	}

	public void SetCorruptionCash() {
		Cash = 50000;
	}
	
	public void AddCash(int cashToAdd) {
		Cash += cashToAdd;
	}
	
	public int CashWithdrawl (int cashToWithdrawl) {		
		Cash -= cashToWithdrawl;
		return Cash;
	}
	
	public bool HasEnoughCash(int amount) {

		if (Cash >= amount) {
			return true;
		} else {
			// On a shortfall the dialogue receives this GameObject and the name "Confirm", which
			// matches the method below that opens the Store panel.
			PanelController2.Instance.ShowConfirmDialogue(this.gameObject, "NOT ENOUGH CASH!".ToUpper(), "Purchase More\n" + Settings.CurrencyName, "NO THANKS", "GET CASH", "Confirm");
			return false;
		}
	}

	public void Confirm() {
		PanelController2.Instance.ShowPanel("Store");
	}

	public void OK() {
		PanelController2.Instance.ShowPanel("Store");
	}




	
	/// <summary>
	/// Every get reads the database, so _cash only mirrors the last value written from this
	/// component.
	/// </summary>
	public int Cash {
		get {
			return GetAccountInt("nCash");
		}
		
		set {
			_cash = value;
			SetAccountInt("nCash", value);
			// The event is skipped when no Messenger instance exists, so the balance can still be
			// set before one is created.
			if (Messenger.Instance != null) {
				Messenger.ReportGenericEvent(Messenger.GenericEvents.AccountBalanceChanged, null);
			}

		} 
	}

	public static int GetAccountInt(string field) {
		return GetAccountInt(field, 0);
	}

	public static int GetAccountInt(string field, int accountID) {
		
		string sql = "SELECT " + QuoteColumn(field) +  " FROM ACCOUNTS " + "WHERE nAccountID = " +accountID;
		SQLiteQuery qResult = new SQLiteQuery(DB.Instance.db, sql);
		int result = 0; ;
		// When no row matches the account, an error is logged and 0 is returned.
		if (qResult.Step()){
			result = qResult.GetInteger(field);
		} else {
			Debug.LogError("THERE WAS A PROBLEM WITH THE ACCOUNTS");
		}
		// Released on both paths, so a query is never left open.
		qResult.Release();
		return result;
	}

	public static void SetAccountInt(string field, int value) {
		SetAccountInt(field, value, 0);
	}

	public static void SetAccountInt(string field, int value, int accountID) {

		string sql = "UPDATE ACCOUNTS " + "SET "+ QuoteColumn(field) + "=" +value+" WHERE nAccountID = " +accountID;
		SQLiteQuery qResult = new SQLiteQuery(DB.Instance.db, sql);
		qResult.Step();
		qResult.Release();
	}

	private static string QuoteColumn(string field) {
		// Wraps the column name in double quotes and doubles any quote inside it, so nCash becomes
		// "nCash" and a"b becomes "a""b"; null is treated as empty.
		return "\"" + (field ?? string.Empty).Replace("\"", "\"\"") + "\"";
	}

    public static AccountController Instance
    {
        get
        {
            // Unity's bool conversion also treats a destroyed component as missing, so a stale
            // reference is looked up again.
            if (!_instance)
            {
                // check if an GameData is already available in the scene graph
                AccountController[] controllers = FindObjectsOfType(typeof(AccountController)) as AccountController[];
                if (controllers.Length > 0)
                {
                    _instance = controllers[0];
                }
                
            }
            // nope, create a new one
            if (_instance == null)
            {
                // With none in the scene, a new GameObject named __GameData is created to hold the
                // component.
                var container = new GameObject();
                _instance = container.AddComponent<AccountController>();
                container.name = "__GameData";
            }
            return _instance;
        }
    }

}
