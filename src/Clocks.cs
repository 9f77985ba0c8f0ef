/*
 * Runs the game clock as a gameplay message listener. RunGameClock takes 0.1 s off the remaining
 * time every 0.1 s while ClockRunning is set, sends each value to the UI through the static
 * events, and reports TimeExpired at zero. A snap starts both this clock and a separate pass-rush
 * countdown. Passes, scrambles and play ends stop the countdown, while incompletions,
 * interceptions, scores, timeouts and sudden death stop the game clock by clearing ClockRunning.
 * First-down and touchdown bonuses are added a frame later, and the clock length is set once per
 * game at the first play selection.
 */
using UnityEngine;
using System.Collections;

public class Clocks : MessengerEnabledBehavior
{
    static Clocks _instance;
    /// <summary>
    /// Returns the first Clocks found in the scene, or adds one to a new GameObject when none
    /// exists. A component created here is always the base Clocks type, never a subclass.
    /// </summary>
    public static Clocks Instance
    {
        get
        {
            if (!_instance) //Did the play then scrimmage instantiate it already?
            {
                Clocks[] clockController = FindObjectsOfType(typeof(Clocks)) as Clocks[];
                if (clockController.Length > 0)
                {
                    _instance = clockController[0];
                }
            }
            if (_instance == null) //Was it not instantiated already?
            {
                GameObject go = new GameObject();
                _instance = go.AddComponent<Clocks>();
                go.name = "__GameplayControllers";
            }
            return _instance;
        }
    }

    /// <summary>
    /// Seconds left in the game. RunGameClock lowers it in 0.1 s steps and time bonuses raise it.
    /// </summary>
    protected float _gameTime;
    protected float _passRushClock;

    public static event ClockUpdated UpdateClockDisplay;
    public delegate void ClockUpdated(float gameTime);
    public static event TimeOutsUpdated UpdateTimeOutsDisplay;
    public delegate void TimeOutsUpdated(int numTimeOuts);
    public static event TimeBonusUpdated UpdateTimeBonusDisplay;
    public delegate void TimeBonusUpdated(int timeBonus);
    public static event AnimateTimeout AnimateTimeOutDisplay;
    public delegate void AnimateTimeout(bool shouldAnimate);

    /// <summary>
    /// RunGameClock reads this flag only after each 0.1 s wait, so clearing it can still let one
    /// more tick come off the time before the loop ends.
    /// </summary>
    public bool ClockRunning = false;
    /// <summary>
    /// Starts false and is cleared again by GameStartedFromSS. The next PlaySelection sets it, so
    /// the clock is initialized once per game.
    /// </summary>
    private bool _gameClockUIInitialized = false;
    public bool overrideDifficulty = false;
    public bool suddenDeath = false;
    public int GameLength;
    const int _fistDownTimeBonus = 5;
    const int _touchDownTimeBonus = 10;
    int _timeOuts;

    public float GameTime
    {
        get { return _gameTime; }
        set { _gameTime = value; }
    }

    public int TimeOuts
    {
        get { return _timeOuts; }
        set { _timeOuts = value; }
    }
    public virtual void Start()
    {
    }

    /// <summary>
    /// Resets sudden death and sets two timeouts. The remaining time comes from the GameLength
    /// field while the display gets the argument, so callers either set GameLength first or
    /// overwrite _gameTime afterwards, as PlaySelection does.
    /// </summary>
    protected virtual void InitializeClock(int gameLength)
    {
        suddenDeath = false;   //Added to display clock not running on first down in sudden death
        _gameTime = GameLength; 
        
        if (UpdateClockDisplay != null)
        {
            UpdateClockDisplay(gameLength);
        }

        TimeOuts = 2;
        if (UpdateTimeOutsDisplay != null)
        {
            UpdateTimeOutsDisplay(2);
        }
    }

    /// <summary>
    /// Stopping by name first keeps a single RunGameClock running, and the restart begins a fresh
    /// 0.1 s wait.
    /// </summary>
    public virtual void RunTheClock()
    {
        //Run Game Clock
        //Display time
        StopCoroutine("RunGameClock");
        StartCoroutine("RunGameClock");
    }

    /// <summary>
    /// Does nothing with 0.15 s or less left or with no timeouts. Otherwise it spends one timeout,
    /// updates the display and stops the clock.
    /// </summary>
    public virtual void CallTimeout()
    {
        if (_gameTime <= 0.15f) //Player cannot call timeout IF the play is about to end
            return;
        
        if (_timeOuts > 0) 
		{                
            _timeOuts--;
            if (UpdateTimeOutsDisplay != null)
            {
                UpdateTimeOutsDisplay(_timeOuts);
            }           
			ClockRunning = false;




            Messenger.ReportGameplayEvent(Messenger.GameplayEvents.TimeOut);
        }
    }

    public void TouchDownTimeBonus()
    {
        StartCoroutine(TimeBonus(_touchDownTimeBonus));
    }

    /// <summary>
    /// Skipped in sudden death and once the current score is above the score to beat. Otherwise it
    /// queues a 5 s bonus and either restarts or stops the clock.
    /// </summary>
    public void FirstDownTimeBonus(bool clockShouldKeepRunning)
    {
        if (Instance.suddenDeath)
        {
            return;
        }
        if (ScoreKeeper_Base.Instance.CurrentScore <= ScoreKeeper_Base.Instance.ScoreToBeat) //Don't give first down bonus if your team has score a touchdown
        {
            StartCoroutine(TimeBonus(_fistDownTimeBonus));
            if (clockShouldKeepRunning)
            {
                RunTheClock();
            }
            else
            {
                ClockRunning = false;
            }
        }
        
    }
    public void FailedConversion() //Called from scoreboard animation finished function
    {
        ClockRunning = false;
    }

    /// <summary>
    /// The cast truncates toward zero, so a 2.9 s bonus adds 2 s.
    /// </summary>
    public void AddBonusTime(float bonusTime)
    {
        StartCoroutine(TimeBonus((int)bonusTime));
    }

    //CLOCK COROUTINES
    protected IEnumerator RunGameClock()
    {
        // Example: from 0.25 s the ticks leave 0.15, 0.05 and then about -0.05, where
        // CheckTimeExpire stops the loop and shows 0.
        ClockRunning = true;
        while (ClockRunning)
        {
            yield return new WaitForSeconds(0.1f);
            _gameTime = _gameTime - 0.1f;

            if (UpdateClockDisplay != null)
            {
                UpdateClockDisplay(GameTime);
            }

            CheckTimeExpire();
            CheckAnimateTimeout();
        }
        yield return null;
    }

    protected IEnumerator RunPassRushClock()
    {
        if (SceneScript_Base.Instance.tutorialMode)
        {
            yield break;
        }
        // Counts the difficulty's delay down by frame time. The wait runs either way, but the
        // event is sent only when pass rushing is enabled.
        _passRushClock = DifficultyController.Instance.passRushDelay;
        while (_passRushClock > 0)
        {
            yield return null;
            _passRushClock -= Time.deltaTime;
        }
        if (DifficultyController.Instance.passRushEnabled)
        {
            Messenger.ReportGameplayEvent(Messenger.GameplayEvents.PassRushStarted);
        }
        
    }

    protected virtual void CheckAnimateTimeout()
    {
        // The timeout display animates only in the last 10 s, with timeouts left, while the clock
        // runs between plays; otherwise it is told to stop.
        if (_gameTime <= 10 && _timeOuts > 0)
        {
            if (ClockRunning && GameplayController_Base.Instance.CurrentState != GameplayController_Base.GameplayStates.PlayRunning)
            {
                if (AnimateTimeOutDisplay != null)
                {
                    AnimateTimeOutDisplay(true);
                }
            }
            else
            {
                if (AnimateTimeOutDisplay != null)
                {
                    AnimateTimeOutDisplay(false);
                }
            }
        }
        else if (AnimateTimeOutDisplay != null)
        {
            AnimateTimeOutDisplay(false);
        }
    }

    protected virtual void CheckTimeExpire()
    {
        
        
        if (SceneScript_Base.Instance.tutorialMode)
        {
            return;
        }
        // The display is sent 0 because the last tick may leave the time just below zero. Clearing
        // the flag ends RunGameClock after this tick, so TimeExpired is reported once per run.
        if (_gameTime <= 0)
        {
            ClockRunning = false;
            //Send time display updates here
            if (UpdateClockDisplay != null)
            {
                UpdateClockDisplay(0);
            }

            Messenger.ReportGameplayEvent(Messenger.GameplayEvents.TimeExpired);
        }
    }

    /// <summary>
    /// Adds a leading zero below 10, so 7 gives "07" and 12 gives "12".
    /// </summary>
    string FormatTimeForDisplay(int currentTime) //This is here to help with time display issues
    {
        if (currentTime < _touchDownTimeBonus)
        {
            return "0" + currentTime.ToString();
        }
        else
        {
            return currentTime.ToString();
        }
    }

    protected virtual IEnumerator TimeBonus(int bonusTime)
    {
        //Wait a X frames for clock to be stopped
        yield return null;
        // No bonus is given while a conversion is resolving. Outside that, the time is added only
        // while the current score is not above the score to beat.
        if (ScoreKeeper_Base.Instance.ConvertMode == ScoreKeeper_Base.ConvertModes.Fail || ScoreKeeper_Base.Instance.ConvertMode == ScoreKeeper_Base.ConvertModes.Success)
        {
            yield break;
        }
        //Check against score based time bonus take out
        if (ScoreKeeper_Base.Instance.CurrentScore <= ScoreKeeper_Base.Instance.ScoreToBeat)
        {
            //Add time bonus in seconds
            GameTime += bonusTime;

            //Send events to run update time display for time bonus
            if (UpdateTimeBonusDisplay != null)
            {
                UpdateTimeBonusDisplay(bonusTime);
            }
        }
        yield return null;
    }

    protected override IEnumerator Snapped(Football football)
    {
        // The pass-rush countdown is started by name so that Passed, QBScramble and PlayEnd can
        // stop it by name.
        if (!suddenDeath && ScoreKeeper_Base.Instance.ConvertMode == ScoreKeeper_Base.ConvertModes.None)	//Added to make sure clock doesnt start in sudden death
        {
            RunTheClock();
        }
        StartCoroutine("RunPassRushClock");
        
        

        yield return null;
    }

    protected override IEnumerator Passed(Football football)
    {
        yield return null;
        StopCoroutine("RunPassRushClock");
    }

    protected override IEnumerator QBScramble(FP_Controller_Base ballCarrier)
    {
        yield return null;
        StopCoroutine("RunPassRushClock");
    }

    protected override IEnumerator Score()
    {
        // TimeBonus waits a frame, so the bonus lands after ClockRunning is cleared below.
        TouchDownTimeBonus();
        ClockRunning = false;

        yield return null;
    }

    protected override IEnumerator Incomplete(Football football)
    {
        ClockRunning = false;
        yield return null;
    }

    protected override IEnumerator Intercepted(Football football)
    {
        ClockRunning = false;
        yield return base.Intercepted(football);
    }

    protected override IEnumerator PlayEnd()
    {
        StopCoroutine("RunPassRushClock");
        return base.PlayEnd();
    }

    protected override IEnumerator Tackled(FP_Controller_Base ballCarrier)
    {
        return base.Tackled(ballCarrier);
    }

    protected override IEnumerator SuddenDeathStarted()
    {
        // Shows 0 whatever time remains. The flag keeps Snapped and FirstDownTimeBonus away from
        // the clock until InitializeClock clears it.
        suddenDeath = true;
        ClockRunning = false;
        if (UpdateClockDisplay != null)
        {
            UpdateClockDisplay(0);
        }
        yield return base.SuddenDeathStarted();
    }    

    protected override IEnumerator GameStartedFromSS()
    {
        _gameClockUIInitialized = false;
        yield return null;
    }

    protected override IEnumerator PlaySelection()
    {
        yield return null;
        if (!_gameClockUIInitialized)
        {
            if (overrideDifficulty)
            {
                InitializeClock(GameLength);
            }
            else //If not overrideden by Mini Game using default kids game lengths then set time to normal 
            {
                InitializeClock(DifficultyController.Instance.gameLength);
                // Needed because InitializeClock takes the remaining time from the GameLength
                // field, not from its argument.
                _gameTime = DifficultyController.Instance.gameLength;
            }
            _gameClockUIInitialized = true;
        }        
    }

    protected override IEnumerator IntroStarted()
    {
        return base.IntroStarted();
    }

    protected override IEnumerator GameQuit()
    {
        yield return null;
        StopAll();
    }
}
